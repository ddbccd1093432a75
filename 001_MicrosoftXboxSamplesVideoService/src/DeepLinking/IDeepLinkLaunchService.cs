/*
 * Contract to set, launch or cancel a deep link target, and to report whether the application was
 * launched deep linked.
 */
namespace Microsoft.Xbox.Samples.Video.Services.DeepLinking
{
    public interface IDeepLinkLaunchService
    {
        bool IsApplicationLaunchedDeepLinked { get; }

        bool LaunchDeepLink();

        void SetDeepLinkTargetParameters(string inputParameters);

        void CancelDeepLink();
    }
}
