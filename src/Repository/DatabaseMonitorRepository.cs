/*
 * Reads transaction response rows from a SQL Server database for the database monitor, resuming
 * after the last row uploaded. readData first calls readDataRowById, which takes the saved
 * transaction response ID from the temp details file and looks up that row's received date. It
 * then selects the rows received after that date. DatabaseMonitorService saves each uploaded
 * record's ID, so that bound moves forward as rows are sent. Each method opens its own connection
 * and logs, rather than throws, failures during open and query.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LeadsMonitor.FileController;
using LeadsMonitor.Util;

namespace LeadsMonitor.Repository
{
    class DatabaseMonitorRepository
    {
        /// <summary>
        /// Built once from the server name and used by every method; Integrated Security logs in as
        /// the Windows account running the process.
        /// </summary>
        private string connectionString;
        private TextFileController textFileController = new TextFileController();

        public DatabaseMonitorRepository(string serverName)
        {
            connectionString = "Server=" + serverName + ";Database=MCDB_Production;Integrated Security=True;";
        }

        /// <summary>
        /// Returns rows received after the last uploaded row, oldest first, so that the last one
        /// uploaded is the newest; any connection or query failure yields the rows read so far,
        /// possibly none, and none when the last uploaded row's date cannot be read.
        /// </summary>
        public List<Record> readData()
        {
           // Null means the saved row's date could not be read, so the method returns an empty
           // list without querying. An empty string, for no saved ID or no matching row, is still
           // passed as the bound.
           string receivedDate =  readDataRowById();
            // The strict comparison leaves out the saved row itself and any other row with exactly
            // its received date.
            string query = "SELECT * FROM Query_Transactionresponse WHERE RECEIVED_DATE > @receivedDate ORDER BY RECEIVED_DATE";
            List<Record> data = new List<Record>();
            if (receivedDate == null)
            {
                return data;
            }
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        command.Parameters.AddWithValue("@receivedDate", receivedDate);
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // A failure on one row is logged and that row skipped; later rows
                                // are still read.
                                try
                                {
                                    // A database NULL arrives as DBNull, not null, and its
                                    // ToString gives an empty string, so NULL columns become empty
                                    // text.
                                    string dataContent = reader["DATA"] != null ? reader["DATA"].ToString() : "";
                                    string transCode = reader["TransCode"] != null ? reader["TransCode"].ToString() : "";
                                    string transResponseID = reader["TRANSACTION_RESPONSE_ID"] != null ? reader["TRANSACTION_RESPONSE_ID"].ToString() : "";

                                    // Arguments are data, name, type: the response ID becomes the
                                    // record's name, which is what is saved after upload and
                                    // looked up next time.
                                    data.Add(new Record(dataContent, transResponseID, transCode));
                                }
                                catch (Exception e)
                                {
                                    UtilityFunctions.Log("Error while reading data: " + e.ToString());
                                    Console.WriteLine("Error: " + e.Message);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    UtilityFunctions.Log("Error while connecting database of " + connectionString + ": " + e.ToString());
                    Console.WriteLine("Error: " + e.Message);
                }
                return data;
            }
        }

        /// <summary>
        /// Looks up the saved transaction response ID and returns its received date, an empty
        /// string if none is found, or null if the lookup or the date fails.
        /// </summary>
        public string readDataRowById()
        {
            string transactionResponseId = textFileController.readFieldsTextFile(ApplicationConstant.readedDataId, ApplicationConstant.fileUploadedTempDetails, false);
            string query = "SELECT * FROM Query_Transactionresponse WHERE TRANSACTION_RESPONSE_ID = @transactionResponseId";
            string receivedDate = "";
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    using (SqlCommand command = new SqlCommand(query, connection))
                    {
                        // A missing ID may arrive as null and is sent as an empty string, which
                        // finds no row unless some row has an empty ID.
                        command.Parameters.AddWithValue("@transactionResponseId", transactionResponseId ?? "");
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                try
                                {
                                    // If several rows share the ID, the last one read wins; a
                                    // failed conversion sets null, but a later row can still
                                    // overwrite it.
                                    receivedDate = reader["RECEIVED_DATE"] != null ? Convert.ToDateTime(reader["RECEIVED_DATE"]).ToString("yyyy-MM-dd HH:mm:ss.fff") : "";

                                }
                                catch (Exception e)
                                {
                                    UtilityFunctions.Log(String.Format("Error while reading time of {0}: {1}", reader["RECEIVED_DATE"], e.ToString()));
                                    Console.WriteLine("Error: " + e.Message);
                                    receivedDate = null;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    UtilityFunctions.Log("Error while connecting database of " + connectionString + ": " + e.ToString());
                    Console.WriteLine("Error: " + e.Message);
                    // Null here lets readData tell a failed lookup from one that found nothing.
                    receivedDate = null;
                }
                return receivedDate;
            }
        }

        /// <summary>
        /// Opens and disposes a connection to test reachability and login; returns true only when
        /// Open succeeds, and logs the reason otherwise.
        /// </summary>
        public bool checkDBConnection()
        {
            bool canConnect = false;
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                try
                {
                    connection.Open();
                    canConnect = true;
                }
                catch (Exception e)
                {
                    UtilityFunctions.Log("Error while connecting database of " + connectionString + ": " + e.ToString());
                    Console.WriteLine("Error: " + e.Message);
                }

                return canConnect;
            }
        }
    }

}
