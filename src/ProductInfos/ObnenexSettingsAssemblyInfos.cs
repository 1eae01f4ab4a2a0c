/*
 * Compile-time product name and version parts; the combined version must equal major.minor.patch,
 * kept in step by hand.
 */
namespace ProductInfos
{
    internal static class ObnenexSettingsAssemblyInfos
    {
        public const string g_sAssemblyProduct = "Obnenex2";
        public const string g_sAssemblyVersionMajor = "2";
        public const string g_sAssemblyVersionMinor = "3";
        public const string g_sAssemblyVersionPatch = "21";
        public const string g_sAssemblyVersion = "2.3.21";
    }
}
