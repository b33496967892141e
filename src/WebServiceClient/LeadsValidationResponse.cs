/*
 * Receives the code and message that the token validation call returns. Newtonsoft fills the
 * public properties by name, and the get and set methods wrap them.
 */
namespace LeadsMonitor.WebServiceClient
{
    class LeadsValidationResponse
    {
        public int code { get; set; }
        public string message { get; set; }
        public LeadsValidationResponse()
        {

        }

        public void setCode(int code)
        {
            this.code = code;
        }
        public int getCode()
        {
            return this.code;
        }
        public void setMessage(string message)
        {
            this.message = message;
        }
        public string getMessage()
        {
            return this.message;
        }
    }
}
