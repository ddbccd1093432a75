/*
 * Stores a capacity and the start and end marker positions.
 */
namespace Microsoft.Xbox.Samples.Video.Services
{
    public interface IScheduleMarkerRepository
    {
        int Capacity { get; set; }

        int MarkerStart { get; set; }

        int MarkerEnd { get; set; }
    }
}
