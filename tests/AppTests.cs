using System;
using System.Linq;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Xunit;

namespace Microsoft.Xbox.Samples.Video.Tests
{
    /// <summary>
    /// The jobs of the app, each through the real App.
    /// </summary>
    public class AppTests
    {
        [Fact]
        public void SignedInGamerIsAuthenticatedAgainstTheCmsAndLandsOnTheLandingPage()
        {
            using (RunningApp app = new RunningApp("Sample", null, "Alice"))
            {
                Assert.True(app.RunUntilShown(Pages.VodLandingPage));
                var users = app.Get<Microsoft.Xbox.Samples.Video.Common.Authentication.IAuthenticatedUserRepository>();
                Assert.True(app.RunUntil(() => users.AuthenticatedUser != null));
                Assert.StartsWith("XBL2.0 x=xuid=", users.AuthenticatedUser.AppToken);
            }
        }
    }
}
