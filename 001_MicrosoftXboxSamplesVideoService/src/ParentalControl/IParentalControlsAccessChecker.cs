/*
 * Checks a ContentRating against parental controls, either synchronously or asynchronously with an
 * access type and a callback.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Samples.Video.Services.ParentalControl
{
    public interface IParentalControlsAccessChecker
    {
        bool CanAccess(ContentRating contentRating);

        void CanAccessAsync(ContentAccessType accessType, ContentRating contentRating, Action<bool> callback);
    }
}
