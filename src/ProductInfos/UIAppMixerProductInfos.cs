/*
 * One compile-time boolean switch, set to false and inlined into callers.
 */
namespace ProductInfos
{
    internal static class UIAppMixerProductInfos
    {
        public const bool g_bEnableInternalSpeakers  = false;
    }
}
