/*
 * Hosts the Windows service. It logs startup, registers an app-domain handler that logs any
 * unhandled exception, then passes a single Service1 to ServiceBase.Run, which blocks while the
 * service control manager drives OnStart and OnStop.
 */
using System;
using System.ServiceProcess;

namespace RDService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            RenbeVexRDService.loger.WriteLog("Main Start");
           
            // This is registered before Run, so exceptions on any thread, including the worker
            // that OnStart starts, reach the log. The handler only logs, and the process still
            // terminates afterwards.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            ServiceBase.Run(new ServiceBase[] 
			        { 
                        new Service1() 
			        }
			    );        
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Logging can throw too, so a second log call records that failure instead of letting
            // it escape the handler.
            try
            {
                if (e != null && e.ExceptionObject != null)
                {
                    RenbeVexRDService.loger.WriteLog("CurrentDomain_UnhandledException" + e.ExceptionObject.ToString());
                }
            }
            catch (Exception ex)
            {
                RenbeVexRDService.loger.WriteLog("CurrentDomain_UnhandledException2 " + ex.ToString());
            }
        }
    }
}
