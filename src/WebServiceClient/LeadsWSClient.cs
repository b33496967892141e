/*
 * Calls the web service under ApplicationConstant.webServiceURL for file import, version and
 * executable lookup, and agency token validation. Each method builds a new HttpClient, blocks on
 * the async call with .Result, and turns any exception into a fallback result: InternalServerError
 * for uploads and null for the rest.
 */
using System;
using System.Net.Http;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using LeadsMonitor;
using LeadsMonitor.Util;
using LeadsMonitor.FileController;
using System.Security.Cryptography.X509Certificates;


namespace LeadsMonitor.WebServiceClient
{
    internal class LeadsWSClient
    {
        /// <summary>
        /// Posts the request as JSON and returns only the status code, without reading the body.
        /// </summary>
        public HttpStatusCode sendRequest(LeadsWSRequest request)
        {
            try
            {
                // The path is appended by string concatenation, so the base URL constant must end
                // with a slash.
                Uri serviceUrl = new Uri(ApplicationConstant.webServiceURL + "leadsfile/import");
                HttpClient client = new HttpClient();
                client.BaseAddress = serviceUrl;
                String requestString = JsonConvert.SerializeObject(request);
                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var content = new StringContent(requestString, Encoding.UTF8, "application/json");
                HttpResponseMessage response = client.PostAsync(serviceUrl, content).Result;
                
                return response.StatusCode;
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while uploading the files: " + e.ToString());
                return HttpStatusCode.InternalServerError;
            }
        }

        /// <summary>
        /// Returns the response body as raw text on a success status. Otherwise it logs the status
        /// and returns null.
        /// </summary>
        public string getVersion()
        {
            try
            {
                Uri serviceUrl = new Uri(ApplicationConstant.webServiceURL + "leadsmonitor/getversion");
                HttpClient client = new HttpClient();
                client.BaseAddress = serviceUrl;
                HttpResponseMessage response = client.GetAsync(serviceUrl).Result;
                if (response.IsSuccessStatusCode)
                {
                    return response.Content.ReadAsStringAsync().Result;
                }
                else
                {
                    UtilityFunctions.Log(string.Format("Request failed. Status code: {0}", response.StatusCode));
                    Console.WriteLine("Request failed. Status code: " + response.StatusCode);
                    return null;
                }
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while fetching the version:  " + e.ToString());
                Console.WriteLine("Error while fetching the version: " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Works like getVersion for the executable endpoint, but a failing status goes only to the
        /// console, not the log.
        /// </summary>
        public string getExeFile()
        {
            try
            {
                Uri serviceUrl = new Uri(ApplicationConstant.webServiceURL + "leadsmonitor/getexefile");
                HttpClient client = new HttpClient();
                client.BaseAddress = serviceUrl;
                HttpResponseMessage response = client.GetAsync(serviceUrl).Result;
                if (response.IsSuccessStatusCode)
                {
                    return response.Content.ReadAsStringAsync().Result;
                }
                else
                {
                    Console.WriteLine("Request failed. Status code: " + response.StatusCode);
                    return null;
                }
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while fetching the exe:  " + e.ToString());
                Console.WriteLine("Error while fetching the exe: " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Blocks until the answer arrives and returns null on any exception.
        /// </summary>
        public LeadsValidationResponse sendValidation(LeadsValidationRequest request)
        {
            try
            {
                Uri serviceUrl = new Uri(ApplicationConstant.webServiceURL + "validateagencytoken");
                HttpClient client = new HttpClient();
                client.BaseAddress = serviceUrl;
                String requestString = JsonConvert.SerializeObject(request);
                client.DefaultRequestHeaders.Add("Accept", "application/json");
                var content = new StringContent(requestString, Encoding.UTF8, "application/json");
                HttpResponseMessage response = client.PostAsync(serviceUrl, content).Result;
                // The status code is not checked, so an error body is parsed as a validation
                // response too. A body that is not JSON throws into the catch.
                string responseContent = response.Content.ReadAsStringAsync().Result;
                return JsonConvert.DeserializeObject<LeadsValidationResponse>(responseContent);
            }
            catch (Exception e)
            {
                UtilityFunctions.Log("Error while fetching the validation:  " + e.ToString());
                Console.WriteLine("Error while fetching the validation: " + e.ToString());
                return null;
            }
        }
    }
}
