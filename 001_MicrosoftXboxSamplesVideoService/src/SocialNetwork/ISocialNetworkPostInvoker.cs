/*
 * Posts media or cast and crew content to Facebook, passing along event args, and reports whether
 * social network access is allowed.
 */
using Microsoft.Xbox.Samples.Video.Models;
using System;

namespace Microsoft.Xbox.Samples.Video.Services.SocialNetwork
{
    public interface ISocialNetworkPostInvoker
    {
        void PostToFacebook(MediaContentModel model, EventArgs eventArgs);

        void PostToFacebook(CastAndCrewmemberModel castAndCrewmemberModel, EventArgs eventArgs);

        bool AllowSocialNetworkAccess();
    }
}
