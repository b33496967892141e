/*
 * One unit of monitored data passed through MonitorService, with data, name and an optional type.
 * File and folder monitors store the full path as data and the file name as name. The database
 * repository stores the DATA column, the response ID as name and TransCode as type.
 */
using System;

namespace LeadsMonitor.Util
{
    class Record
    {
        private String data;
        private string type;
        private String name;


        public Record(String data, String name)
        {
            this.data = data;
            this.name = name;
        }
        /// <summary>
        /// Argument order is data, name, type, unlike the field declarations.
        /// </summary>
        public Record(string data, string name, string type)
        {
            this.data = data;
            this.type = type;
            this.name = name;
        }

        public string getData()
        {
            return data;
        }

        public void setData(string data)
        {
            this.data = data;
        }

        public string getType()
        {
            return type;
        }

        public void setType(string type)
        {
            this.type = type;
        }

        public string getName()
        {
            return name;
        }

        public void setName(string name)
        {
            this.name = name;
        }
    }
}
