using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Microsoft.Xbox.Samples.Video.Tests
{
    /// <summary>
    /// The console runtime the tests run on: an application, and the UI loop run on the test's thread.
    /// </summary>
    internal static class TestRuntime
    {
        /// <summary>
        /// Starts a fresh application and messenger, so nothing an earlier test left open remains.
        /// </summary>
        public static void Start()
        {
            new Application();
            GalaSoft.MvvmLight.Messaging.Messenger.Reset();
        }

        /// <summary>
        /// Runs the UI loop until the condition holds, for ten seconds at most.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, double seconds = 10)
        {
            return Deployment.Current.Dispatcher.Run(condition, TimeSpan.FromSeconds(seconds));
        }
    }

    /// <summary>
    /// A web server on a free loopback port that answers each path with a status and a body, and keeps
    /// what it was sent.
    /// </summary>
    internal sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public LoopbackServer(Dictionary<string, Tuple<int, byte[]>> answers)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            this.Root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            this.listener.Prefixes.Add(this.Root);
            this.listener.Start();
            new Thread(() =>
            {
                while (this.listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = this.listener.GetContext();
                        this.Authorization = context.Request.Headers["Authorization"];
                        this.Body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        Tuple<int, byte[]> answer;
                        if (!answers.TryGetValue(context.Request.Url.AbsolutePath, out answer))
                        {
                            answer = Tuple.Create(404, new byte[0]);
                        }

                        context.Response.StatusCode = answer.Item1;
                        context.Response.OutputStream.Write(answer.Item2, 0, answer.Item2.Length);
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public string Root { get; private set; }

        public string Authorization { get; private set; }

        public string Body { get; private set; }

        public void Dispose()
        {
            this.listener.Close();
        }
    }
}
