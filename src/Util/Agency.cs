/*
 * Plain data holder for one agency: its ORI, name, ABR and Configuration, each with a getter and
 * setter. MonitorService.submitData gets an Agency from UtilityFunctions.getAgencyObject and sends
 * getAgencyORI with every upload.
 */
using System;

namespace LeadsMonitor.Util
{
    class Agency
    {
        /// <summary>
        /// Copied into the upload request's agency ORI field on each submission.
        /// </summary>
        private String agencyORI;
        private String agencyName;
        private String agencyABR;
        /// <summary>
        /// The constructor stores the Configuration reference as passed, so later changes made
        /// through it show here too.
        /// </summary>
        private Configuration configuration;

        public Agency(String agencyORI, String agencyName, String agencyABR, Configuration configuration)
        {
            this.agencyORI = agencyORI;
            this.agencyName = agencyName;
            this.agencyABR = agencyABR;
            this.configuration = configuration;
        }

        public String getAgencyORI()
        {
            return agencyORI;
        }

        public void setAgencyORI(String agencyORI)
        {
            this.agencyORI = agencyORI;
        }

        public String getAgencyName()
        {
            return agencyName;
        }

        public void setAgencyName(String agencyName)
        {
            this.agencyName = agencyName;
        }

        public String getAgencyABR()
        {
            return agencyABR;
        }

        public void setAgencyABR(String agencyABR)
        {
            this.agencyABR = agencyABR;
        }

        public Configuration getConfiguration()
        {
            return configuration;
        }

        public void setConfiguration(Configuration configuration)
        {
            this.configuration = configuration;
        }

    }
}
