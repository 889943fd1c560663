// Stand-in for the cloud platform that takes the drill's score records: an HTTP server on
// loopback that keeps and prints every record it receives and answers success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class CloudPlatformServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();

    public string Url { get; }

    /// <summary>Every record received, in order.</summary>
    public List<string> Records { get; } = new List<string>();

    public CloudPlatformServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/exp/step/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            string record = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            lock (Records) Records.Add(record);
            Console.WriteLine("[platform] received " + record);
            byte[] answer = Encoding.UTF8.GetBytes("{\"success\":\"true\",\"message\":\"ok\",\"code\":200}");
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }
    }

    public void Dispose() => listener.Close();
}
