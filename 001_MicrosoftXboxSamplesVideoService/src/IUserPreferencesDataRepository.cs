/*
 * Stores the user's last tuned live channel and a replaceable list of favorite channels.
 */
using Microsoft.Xbox.Samples.Video.Models;
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IUserPreferencesDataRepository
    {
        LiveChannelModel LastTunedChannel { get; set; }

        List<LiveChannelModel> FavoriteChannels { get; set; }
    }
}
