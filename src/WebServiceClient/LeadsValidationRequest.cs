/*
 * Carries the agency ORI and security token that sendValidation serializes to JSON. The serializer
 * writes the public properties, whose names become the JSON keys.
 */
namespace LeadsMonitor.WebServiceClient
{
    class LeadsValidationRequest
    {
        public string agencyORI { get; set; }
        public string securityToken { get; set; }
        public LeadsValidationRequest()
        {

        }
        public void setAgencyORI(string agencyORI)
        {
            this.agencyORI = agencyORI;
        }
        public string getAgencyORI()
        {
            return this.agencyORI;
        }
        public void setSecurityToken(string securityToken)
        {
            this.securityToken = securityToken;
        }
        public string getSecurityToken()
        {
            return this.securityToken;
        }
    }
}
