/*
 * Polls a job folder for .jsx scripts and sends each one's path to InDesign Server as a SOAP
 * RunScript request. A script is deleted once the reply reports error number 0. Otherwise the
 * failure is written to the shared log file, and the script stays for the next pass.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Security;
using System.Threading;

namespace Sitecore.PrintStudio.InDesignProcessingService
{
    /// <summary>
    /// Runs the queued InDesign jobs on InDesign Server.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// Runs the queued jobs every 5 seconds until the thread is aborted.
        /// </summary>
        public void Run()
        {
            // Both settings fall back to defaults when absent, so with no configuration the
            // service reads a jobs folder beside the binaries.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["JobFolder"] ?? "jobs");
            string url = ConfigurationManager.AppSettings["InDesignServerUrl"] ?? "http://localhost:12345";
            Directory.CreateDirectory(folder);
            while (true)
            {
                foreach (string job in Directory.GetFiles(folder, "*.jsx"))
                {
                    try
                    {
                        // Only the escaped full path goes into the envelope, not the script text,
                        // so the server must be able to open that path itself.
                        string answer = new WebClient { Headers = { ["Content-Type"] = "text/xml" } }.UploadString(url, "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><i:RunScript xmlns:i=\"http://ns.adobe.com/InDesign/soap/\"><runScriptParameters><scriptLanguage>javascript</scriptLanguage><scriptFile>"
                            + SecurityElement.Escape(job) + "</scriptFile></runScriptParameters></i:RunScript></s:Body></s:Envelope>");
                        // A reply without the zero error marker counts as a failure and goes to
                        // the same catch as network errors.
                        if (!answer.Contains("<errorNumber>0</errorNumber>"))
                        {
                            throw new WebException(answer);
                        }
                        File.Delete(job);
                    }
                    catch (WebException e)
                    {
                        Logger.FileLogger.Logger.WriteCatchToFile(job + ": " + e.Message);
                    }
                }
                Thread.Sleep(5000);
            }
        }
    }
}
