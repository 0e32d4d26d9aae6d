/*
 * Drives the service end to end through reflection. It starts the service, watches a queued script
 * fail while nothing listens on Run's default URL, answers one request with a success reply,
 * checks the script is removed, and then stops the service.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Sitecore.PrintStudio.InDesignProcessingService;
using Xunit;

public class InDesignServiceTests
{
    [Fact]
    public async Task ServiceRunsQueuedJobsFromStartToStop()
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        string log = Path.Combine(folder, "log.txt");
        // An empty script with a unique name, placed in the folder Run uses when JobFolder is
        // unset.
        string job = Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "jobs")).FullName, Guid.NewGuid() + ".jsx");
        File.WriteAllText(job, "");
        object service = new InDesignService();
        BindingFlags member = BindingFlags.NonPublic | BindingFlags.Instance;
        service.GetType().GetMethod("OnStart", member).Invoke(service, new object[1]);
        Thread worker = (Thread)service.GetType().GetField("runningThread", member).GetValue(service);
        Assert.True(worker.IsAlive);
        Assert.Contains("InDesignProcessingService started", File.ReadAllText(log));
        // With no listener yet, the upload fails and Run logs the job path, which shows a pass has
        // run.
        Assert.True(SpinWait.SpinUntil(() => File.ReadAllText(log).Contains(job + ": "), 5000));
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://localhost:12345/");
        server.Start();
        Task<HttpListenerContext> next = server.GetContextAsync();
        // Ten seconds covers Run's five-second pause before its next pass reaches the listener.
        Assert.Same(next, await Task.WhenAny(next, Task.Delay(10000)));
        HttpListenerContext call = await next;
        Assert.Contains("<scriptFile>" + job + "<", new StreamReader(call.Request.InputStream).ReadToEnd());
        // This body contains the marker Run checks for, so the script should be deleted.
        call.Response.Close(Encoding.UTF8.GetBytes("<errorNumber>0</errorNumber>"), false);
        Assert.True(SpinWait.SpinUntil(() => !File.Exists(job), 5000));
        service.GetType().GetMethod("OnStop", member).Invoke(service, null);
        Assert.Contains("InDesignProcessingService stopped", File.ReadAllText(log));
        Assert.True(worker.Join(5000));
    }
}
