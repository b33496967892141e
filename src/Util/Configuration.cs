/*
 * Wraps a single monitoring type string for an Agency, stored and returned as given, with a setter
 * to replace it.
 */
using System;

namespace LeadsMonitor.Util
{
    class Configuration
    {
        private String monitoringType;

        public Configuration(String monitoringType)
        {
            this.monitoringType = monitoringType;
        }

        public String getMonitoringType()
        {
            return monitoringType;
        }

        public void setMonitoringType(String monitoringType)
        {
            this.monitoringType = monitoringType;
        }

    }
}
