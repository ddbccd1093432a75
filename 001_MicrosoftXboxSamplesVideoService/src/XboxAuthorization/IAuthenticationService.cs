/*
 * Associates the active user through a user name and password and returns an AuthResponseModel by
 * callback. AssociationResultsStatus lists the possible outcomes.
 */
using Microsoft.Xbox.Samples.Video.Models;
using System;

namespace Microsoft.Xbox.Samples.Video.Services.XboxAuthorization
{
    public enum AssociationResultsStatus
    {
        Success,
        InvalidUserName,
        InvalidUserNamePassword,
        UnableToRetrieveApplicationToken
    }

    public interface IAuthenticationService
    {
        void AssociateActiveUser(string userName, string password, Action<AuthResponseModel> callback);
    }
}
