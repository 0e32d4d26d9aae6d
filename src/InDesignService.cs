using System.ServiceProcess;
using System.Threading;
using Sitecore.PrintStudio.Logger.FileLogger;

namespace Sitecore.PrintStudio.InDesignProcessingService
{
    public class InDesignService : ServiceBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// One instance serves the whole service lifetime, so a restarted worker reuses the same
        /// Utilities object.
        /// </summary>
        private readonly Utilities useUtilities = new Utilities();

        public InDesignService()
        {
            // This call is required by the Windows.Forms Component Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Set things in motion so your service can do its work.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            EventLog.WriteEntry("InDesignProcessingService: on start");
            // Start a worker only if none exists or the previous one never ran or has ended, so
            // two workers never run at once.
            if (this.runningThread == null || ((this.runningThread.ThreadState & (ThreadState.Unstarted | ThreadState.Stopped)) != 0))
            {
                // Run gets its own thread so OnStart returns promptly to the service control
                // manager.
                runningThread = new Thread(useUtilities.Run);
                runningThread.Start();
            }
            Logger.FileLogger.Logger.WriteCatchToFile("InDesignProcessingService started");
        }

        /// <summary>
        /// Stop this service.
        /// </summary>
        protected override void OnStop()
        {
            EventLog.WriteEntry("InDesignProcessingService: on stop");
            Logger.FileLogger.Logger.WriteCatchToFile("InDesignProcessingService stopped");
            // IsAlive is false for an unstarted or finished thread, so only a live worker is
            // aborted.
            if (this.runningThread != null && this.runningThread.IsAlive)
            {
                runningThread.Abort();
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "InDesign Processing Service";
        }
        #endregion

        private Thread runningThread;
    }
}
