/*
 * Holds a session's users in a list that starts empty, so Users is not null unless null is
 * assigned.
 */
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services.Cms.Models.User
{
    public class CmsSessionModel
    {
        private List<CmsUserModel> users = new List<CmsUserModel>();

        public List<CmsUserModel> Users
        {
            get { return users; }
            set { users = value; }
        }
    }
}
