/*
 * Starts the service by arming a one-day timer and configuring the wyUpdate
 * AutomaticUpdaterBackend. It wires the backend's events, initializes it, and may force an update
 * check before running RDService_mainclass.Main_start on its own thread. The timer and the backend
 * are static fields, shared by the static timer callback and the event handlers. Most handlers
 * only log the backend's current step; ReadyToBeInstalled also installs the update when the
 * backend reports it ready. OnStop stops the device poller and the timer, then aborts the worker
 * thread.
 */
using System;
using System.ServiceProcess;
using System.Threading;

namespace RDService
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// This timer does not perform update checks itself. Each tick only asks CheckEvery10Days
        /// whether the 10-day threshold has passed, so a due check can start up to a day late.
        /// </summary>
        static System.Timers.Timer checktimerforwyupdate;
        static wyDay.Controls.AutomaticUpdaterBackend auBackend;
        Thread mainstart_thread;
        public Service1()
        {            
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            try
            {               
                checktimerforwyupdate = new System.Timers.Timer();
                checktimerforwyupdate.Elapsed += new System.Timers.ElapsedEventHandler(timer_WYUpdate);
                // 24 * 60 * 60 * 1000 = 86,400,000 ms, which is one day.
                checktimerforwyupdate.Interval = 24 * 60 * 60 * 1000; 
                checktimerforwyupdate.Enabled = true;
                checktimerforwyupdate.Start();

                RenbeVexRDService.loger.WriteLog("OnStart version $$ " + glob.InternalRDServiceVersion);
                auBackend = new wyDay.Controls.AutomaticUpdaterBackend();
                auBackend.GUID = "5cccc998-8629-4f51-bdd9-465717787efd";
                auBackend.UpdateType = wyDay.Controls.UpdateType.Automatic;
                auBackend.ServiceName = ServiceName;
               
                //The events won't fire until after Initialize() has been called
                auBackend.UpdateAvailable += new EventHandler(auBackend_UpdateAvailable);
                auBackend.BeforeDownloading += new wyDay.Controls.BeforeHandler(auBackend_BeforeDownloading);
                auBackend.DownloadingFailed += new wyDay.Controls.FailHandler(auBackend_DownloadingFailed);
                auBackend.ExtractingFailed += new wyDay.Controls.FailHandler(auBackend_ExtractingFailed);
                auBackend.ReadyToBeInstalled += new EventHandler(auBackend_ReadyToBeInstalled);
                auBackend.UpdateSuccessful += new wyDay.Controls.SuccessHandler(auBackend_UpdateSuccessful);

                // "Initializing" will: Read the update.xml, initialize the events, delete any left over temp files, and check for updates (if time is up).
                auBackend.Initialize();
                auBackend.AppLoaded(); //Must call this in order to remove patches and update in certain scenarios. Also renables updating if previous patcher crashed.
                // When the backend is closing to install an update, no new check is started.
                if (!auBackend.ClosingForInstall)
                {
                    RenbeVexRDService.loger.WriteLog("!auBackend.ClosingForInstall");
                    // This runs the same test as the timer tick, but right away, so a restart
                    // after a long gap does not wait a full day for its first check.
                    CheckEvery10Days();    //Checking for updates Every 10 Days
                }

                // Main_start runs on a separate thread so that OnStart can return to the service
                // control manager. The thread is kept in a field so that OnStop can abort it.
                mainstart_thread = new Thread(new ThreadStart(RDService_mainclass.Main_start));
                mainstart_thread.Start();
            }
            catch (Exception ex)
            {
                RenbeVexRDService.loger.WriteLog("OnStart exception" + glob.InternalRDServiceVersion + " " + ex.ToString());
                // Rethrowing makes the service control manager see the start as failed.
                throw;
            }
        }

        /// <summary>
        /// The timer raises this callback on a thread-pool thread. Errors are caught and logged so
        /// that a failed check leaves the timer running.
        /// </summary>
        public static void timer_WYUpdate(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {             
                RenbeVexRDService.loger.WriteLog("Updater Timer Tick Occure");
                CheckEvery10Days();    //Checking for updates Every 10 Days
            }
            catch (Exception ex)
            {
                RenbeVexRDService.loger.WriteLog("In timer_WYUpdate : " + ex.ToString());
            }
        }

        /// <summary>
        /// A check is forced only when more than 10 days have passed since LastCheckDate and the
        /// backend is at UpdateStepOn.Nothing. For example, a last check 10.5 days ago forces a
        /// check, while 9.9 days waits for a later tick.
        /// </summary>
        public static void CheckEvery10Days()
        {
            RenbeVexRDService.loger.WriteLog("LastCheckDate :" + auBackend.LastCheckDate.ToString());
            RenbeVexRDService.loger.WriteLog("UpdateStepOn 1 : " + auBackend.UpdateStepOn.ToString());
            if ((DateTime.Now - auBackend.LastCheckDate).TotalDays > 10 && auBackend.UpdateStepOn == wyDay.Controls.UpdateStepOn.Nothing)
            {
                RenbeVexRDService.loger.WriteLog("Checking for updates...after 10 Day ");
                auBackend.ForceCheckForUpdate();
            }
        }

        /// <summary>
        /// This handler and the ones below it only log. The numbers inside their message text are
        /// fixed literals, not the step value.
        /// </summary>
        static void auBackend_ExtractingFailed(object sender, EventArgs e)
        {
            RenbeVexRDService.loger.WriteLog("auBackend_ExtractingFailed...");
            RenbeVexRDService.loger.WriteLog("UpdateStepOn : 13 " + auBackend.UpdateStepOn.ToString());
        }

        static void auBackend_DownloadingFailed(object sender, EventArgs e)
        {
            RenbeVexRDService.loger.WriteLog("DownloadingFailed...");
            RenbeVexRDService.loger.WriteLog("UpdateStepOn : XX " + auBackend.UpdateStepOn.ToString());
        }

        private static void auBackend_BeforeDownloading(object sender, EventArgs e)
        {
            RenbeVexRDService.loger.WriteLog("BeforeDownloading...");
            RenbeVexRDService.loger.WriteLog("UpdateStepOn : 12 " + auBackend.UpdateStepOn.ToString());
        }

        private static void auBackend_UpdateAvailable(object sender, EventArgs e)
        {
            RenbeVexRDService.loger.WriteLog("Update is Available...");
            RenbeVexRDService.loger.WriteLog("UpdateStepOn :11 " + auBackend.UpdateStepOn.ToString());
        }

        static void auBackend_UpdateSuccessful(object sender, EventArgs e)
        {
            RenbeVexRDService.loger.WriteLog("auBackend_UpdateSuccessful...");
            RenbeVexRDService.loger.WriteLog("UpdateStepOn : 15 " + auBackend.UpdateStepOn.ToString());
        }

        // When an update is ready to be installed...
        static void auBackend_ReadyToBeInstalled(object sender, EventArgs e)
        {
            RenbeVexRDService.loger.WriteLog("Updater ReadyToBeInstalled...");
            RenbeVexRDService.loger.WriteLog("UpdateStepOn : 14 " + auBackend.UpdateStepOn.ToString());

            // The backend's state is checked again here, and the install happens only while it is
            // still at UpdateReadyToInstall.
            if (auBackend.UpdateStepOn == wyDay.Controls.UpdateStepOn.UpdateReadyToInstall)
            {
                RenbeVexRDService.loger.WriteLog("Installing updated version...");
                auBackend.InstallNow();
            }
        }

        /// <summary>
        /// All the stop steps share one try block, so a failure in an early step is logged and the
        /// remaining steps are skipped.
        /// </summary>
        protected override void OnStop()
        {
            try
            {
                RenbeVexRDService.loger.WriteLog("OnStop version $$ " + glob.InternalRDServiceVersion);
                RDService_mainclass.PollDevice.Stop();
                RDService_mainclass.PollDevice.Dispose();
             
                checktimerforwyupdate.Stop();
                checktimerforwyupdate.Dispose();

                // Abort raises a ThreadAbortException inside Main_start wherever that thread is
                // currently running.
                mainstart_thread.Abort();
            }
            catch (Exception ex)
            {
                RenbeVexRDService.loger.WriteLog("OnStop" + ex.ToString());
            }
        }
    }
}
