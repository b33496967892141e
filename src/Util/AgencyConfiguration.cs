/*
 * Pairs an integer code with a list of Agency objects as a plain holder with getters and setters;
 * the list reference is stored as passed, not copied.
 */
using System.Collections.Generic;

namespace LeadsMonitor.Util
{
    class AgencyConfiguration
    {
        private int code;
        private List<Agency> data;

        public AgencyConfiguration(int code, List<Agency> data)
        {
            this.code = code;
            this.data = data;
        }

        public int getCode()
        {
            return code;
        }

        public void setCode(int code)
        {
            this.code = code;
        }

        public List<Agency> getData()
        {
            return data;
        }

        public void setData(List<Agency> data)
        {
            this.data = data;
        }
    }
}
