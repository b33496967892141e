/*
 * Plugs the database repository into the MonitorService loop, with the server name as the data
 * source. Each row's DATA text is sent as UTF-8 Base64. After each accepted upload the row's
 * transaction response ID is saved, which moves the next query's lower bound forward.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LeadsMonitor.Util;
using LeadsMonitor.Repository;

namespace LeadsMonitor.Service
{
    class DatabaseMonitorService :MonitorService
    {
        private DatabaseMonitorRepository databaseMonitorRepository;

        /// <summary>
        /// No filtering is needed because the repository query already returns only rows newer than
        /// the saved one.
        /// </summary>
        protected override List<Record> getNewRecord(List<Record> data)
        {
            return data;
        }

        protected override void postAction(Record data, string serverName)
        {
            textFileController.writeFileReadDetails(data.getName() != null ? data.getName() : "", ApplicationConstant.readedDataId, ApplicationConstant.fileUploadedTempDetails);
        }

        protected override List<Record> readDataSource(string dataSource)
        {
            // Created once and reused, so a later, different dataSource is not picked up here;
            // eligibleDataSource replaces the repository each time it is called.
            if ( databaseMonitorRepository == null)
            {
                databaseMonitorRepository = new DatabaseMonitorRepository(dataSource);
            }
            return databaseMonitorRepository.readData();
        }
        protected override string encodeData(Record record)
        {
            string data = null;
            try
            {
                byte[] buffer = Encoding.UTF8.GetBytes(record.getData());
                data = Convert.ToBase64String(buffer);
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while encoding the data.: " + e.ToString());
                data = null;
            }
            return data;
        }

        public override bool eligibleDataSource(string datasource)
        {
           bool isEligible =  false;
            databaseMonitorRepository = new DatabaseMonitorRepository(datasource);
            try
            {
                isEligible = databaseMonitorRepository.checkDBConnection();

            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while checking eligibility.: " + e.ToString());
            }

            return isEligible;
        }
    }
}
