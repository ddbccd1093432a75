using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.AspNetCore.Builder;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using XboxApplication;

namespace Microsoft.Xbox.Samples.Video.Tests
{
    /// <summary>
    /// The real App started on the console runtime as the console starts it, with the CMS stand-in on a
    /// loopback port for the CMS family and for authentication. It records each navigation.
    /// </summary>
    internal sealed class RunningApp : IDisposable
    {
        private static readonly Lazy<string> CmsRoot = new Lazy<string>(() =>
        {
            WebApplication server = CmsServer.CmsServerApp.Create("http://127.0.0.1:0");
            server.StartAsync().GetAwaiter().GetResult();
            return server.Urls.First() + "/";
        });

        private readonly List<Uri> navigations = new List<Uri>();

        private int authentications;

        /// <summary>
        /// Signs out whoever is signed in, signs the given gamers in (on Xbox Live) before the start,
        /// and starts the App with the data family and launch data given. It waits until each gamer is
        /// authenticated, so that no answer from the CMS reaches a later App.
        /// </summary>
        public RunningApp(string family = "Sample", string launchData = null, params string[] gamers)
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                SignedInGamer.SignOut(gamer.Gamertag);
            }

            Messenger.Reset();
            Messenger.Default.Register<UserAuthenticatedMessage>(this, m => Interlocked.Increment(ref this.authentications));
            this.App = new App();
            foreach (string gamertag in gamers)
            {
                SignedInGamer.SignIn(gamertag, true);
            }

            var parameters = new Dictionary<string, string>
            {
                { App.DataProviderImplementationParameter, family },
                { App.CmsServerParameter, CmsRoot.Value },
            };
            if (launchData != null)
            {
                parameters.Add("XboxLaunchData", launchData);
            }

            this.App.Launch(parameters);
            this.Frame.Navigated += (sender, e) => this.navigations.Add(e.Uri);
            this.RunUntil(() => false, 0.2);
            this.RunUntil(() => this.Authentications == gamers.Length);
        }

        public App App { get; private set; }

        /// <summary>
        /// Gets how many gamers were authenticated since the start. It counts the messages that follow
        /// each authentication, which come from a request's thread.
        /// </summary>
        public int Authentications
        {
            get { return Volatile.Read(ref this.authentications); }
        }

        public XboxApplicationFrame Frame
        {
            get { return (XboxApplicationFrame)this.App.RootVisual; }
        }

        /// <summary>
        /// Gets the address of every page shown since the start, without its query.
        /// </summary>
        public IList<string> Pages
        {
            get { return this.navigations.Select(u => u.OriginalString.Split('?')[0]).ToList(); }
        }

        public T Get<T>() where T : class
        {
            return IoC.Get<T>();
        }

        public bool RunUntil(Func<bool> condition, double seconds = 10)
        {
            return TestRuntime.RunUntil(condition, seconds);
        }

        /// <summary>
        /// Starts a call that answers through a callback, and runs the UI loop until it has answered.
        /// </summary>
        public T Answer<T>(Action<Action<T>> call)
        {
            bool answered = false;
            T result = default(T);
            call(value =>
            {
                result = value;
                answered = true;
            });
            Assert.True(this.RunUntil(() => answered), "no answer");
            return result;
        }

        /// <summary>
        /// Runs the UI loop until the page at that address is shown.
        /// </summary>
        public bool RunUntilShown(Uri page)
        {
            return this.RunUntil(() => this.Pages.LastOrDefault() == page.OriginalString);
        }

        public void Dispose()
        {
            this.App.Shutdown();
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                SignedInGamer.SignOut(gamer.Gamertag);
            }
        }
    }
}
