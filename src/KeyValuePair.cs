namespace LeadsMonitor
{
    /// <summary>
    /// One row of the agency tables: the agency code as key and its display name as value.
    /// </summary>
    class KeyValuePair
    {
        private string key;
        private string value;

        public KeyValuePair(string key, string value)
        {
            this.key = key;
            this.value = value;
        }

        public string getKey()
        {
            return key;
        }

        public string getValue()
        {
            return value;
        }
    }
}
