/*
 * Entry point that takes an optional web service address from the environment. It starts or stops
 * the client service depending on the first argument, then runs the monitor window.
 */
using LeadsMonitor.Controller;
using System;
using System.Windows.Forms;

namespace LeadsMonitor
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // LEADS_WEB_SERVICE_URL points the program at another web service, such as a test one.
            string webServiceURL = Environment.GetEnvironmentVariable("LEADS_WEB_SERVICE_URL");
            if (!string.IsNullOrEmpty(webServiceURL))
            {
                // All trailing slashes are trimmed and one is added, so the stored address ends
                // with exactly one slash.
                ApplicationConstant.webServiceURL = webServiceURL.TrimEnd('/') + "/";
            }

            string operationType = string.Empty;
            if (args.Length > 0)
            {
                operationType = args[0];
            }

            // Only an exact, case-sensitive match stops the service; no argument or any other
            // value starts it. The window opens in both cases.
            if (string.Equals(operationType, ApplicationConstant.SERVICE_STOP))
            {
                ClientServiceController.stopService();
            } else
            {
                ClientServiceController.startService();
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LeadsMonitorForm());
        }
    }
}
