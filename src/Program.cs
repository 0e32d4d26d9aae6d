using System.ServiceProcess;

namespace Sitecore.PrintStudio.InDesignProcessingService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] servicesToRun = new ServiceBase[]
            {
                new InDesignService()
            };
            // Blocks until the service stops; the service control manager must launch this
            // process.
            ServiceBase.Run(servicesToRun);
        }
    }
}
