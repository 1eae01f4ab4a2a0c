/*
 * Two compile-time boolean switches, both false and inlined into callers.
 */
namespace ProductInfos
{
    internal static class UIAudioFXProductInfos
    {
        public const bool g_bDisableDeviceManager = false;
        public const bool g_bShowBroadcastApplications = false;
    }
}
