using System;
using System.IO;

namespace Sitecore.PrintStudio.Logger.FileLogger
{
    /// <summary>
    /// The log.txt in the base directory.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Appends the time and the message as one line.
        /// </summary>
        public static void WriteCatchToFile(string message)
        {
            lock (typeof(Logger))
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt"), DateTime.Now + " " + message + Environment.NewLine);
            }
        }
    }
}
