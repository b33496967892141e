// Stand-in for the agency web service (eCitationAppAPI) that Leads File Monitor talks to. It serves
// on 127.0.0.1 the four calls of LeadsWSClient: key validation, file import, version and exe.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace LeadsWebService
{
    class Program
    {
        private static string keysFile;
        private static string receivedFolder;
        private static string version;
        private static string exeFile;

        /// <summary>
        /// Arguments: port, keys file ("ORI key" a line, read on every call), folder for received
        /// files, and optionally the version to report and the exe file to serve.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: LeadsWebService.exe PORT KEYS_FILE RECEIVED_FOLDER [VERSION] [EXE_FILE]");
                return 1;
            }
            keysFile = args[1];
            receivedFolder = args[2];
            version = args.Length > 3 ? args[3] : "";
            exeFile = args.Length > 4 ? args[4] : "";

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/eCitationAppAPI/");
            listener.Start();
            Console.WriteLine("Agency web service stand-in on http://127.0.0.1:" + args[0] + "/eCitationAppAPI/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    handle(context);
                }
                catch (Exception e)
                {
                    respond(context, HttpStatusCode.InternalServerError, e.Message);
                }
            }
        }

        private static void handle(HttpListenerContext context)
        {
            string route = context.Request.Url.AbsolutePath.Substring("/eCitationAppAPI/".Length);
            Console.WriteLine(context.Request.HttpMethod + " " + route);
            if (route == "validateagencytoken" && context.Request.HttpMethod == "POST")
            {
                JObject request = readBody(context);
                bool valid = isKey((string)request["agencyORI"], (string)request["securityToken"]);
                JObject response = new JObject();
                response["code"] = valid ? 0 : 1;
                response["message"] = valid ? "Security token is valid" : "The key does not belong to the agency " + request["agencyORI"];
                respond(context, HttpStatusCode.OK, response.ToString());
            }
            else if (route == "leadsfile/import" && context.Request.HttpMethod == "POST")
            {
                JObject request = readBody(context);
                string agencyORI = (string)request["agencyORI"];
                if (!isKey(agencyORI, (string)request["securityToken"]))
                {
                    respond(context, HttpStatusCode.Unauthorized, "The key does not belong to the agency");
                    return;
                }
                byte[] fileData;
                try
                {
                    fileData = Convert.FromBase64String((string)request["fileData"] ?? "");
                }
                catch (FormatException)
                {
                    respond(context, HttpStatusCode.BadRequest, "fileData is not Base64");
                    return;
                }
                string folder = Path.Combine(receivedFolder, Path.GetFileName(agencyORI));
                string file = Path.Combine(folder, Path.GetFileName((string)request["fileName"]));
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(file, fileData);
                File.WriteAllText(file + ".info", "fileType :" + request["fileType"] + "\nclientVersion :" + request["clientVersion"] + "\nadditionalInfo :" + request["additionalInfo"]?.ToString(Formatting.None) + "\n");
                respond(context, HttpStatusCode.OK, "OK");
            }
            else if (route == "leadsmonitor/getversion" && version != "")
            {
                respond(context, HttpStatusCode.OK, version);
            }
            else if (route == "leadsmonitor/getexefile" && File.Exists(exeFile))
            {
                respond(context, HttpStatusCode.OK, Convert.ToBase64String(File.ReadAllBytes(exeFile)));
            }
            else
            {
                respond(context, HttpStatusCode.NotFound, "Not found");
            }
        }

        private static bool isKey(string agencyORI, string securityToken)
        {
            return File.ReadAllLines(keysFile)
                .Where(line => !line.StartsWith("#"))
                .Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Any(pair => pair.Length == 2 && pair[0] == agencyORI && pair[1] == securityToken);
        }

        private static JObject readBody(HttpListenerContext context)
        {
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                return JObject.Parse(reader.ReadToEnd());
            }
        }

        private static void respond(HttpListenerContext context, HttpStatusCode status, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = (int)status;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
