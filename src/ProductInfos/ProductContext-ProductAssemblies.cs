/*
 * Compile-time product identity strings; the version appears in several constants that must agree
 * by hand.
 */
namespace ProductInfos
{
    internal static class ProductAssembliesInfos
    {
        public const string g_sAssemblyProduct = "Obnenex2";
        public const string g_sAssemblyDisplayProductName = "Obnenex 2 Audio Driver";
        public const string g_sAssemblyTechno = "Obnenex";
        public const string g_sAssemblyProductType = "APO";
        public const string g_sAssemblyCompany = "Obnenex";
        public const string g_sAssemblyWebSite = "www.vendor.example";
        public const string g_sAssemblyVersionMajor = "2";
        public const string g_sAssemblyVersionMinor = "3";
        public const string g_sAssemblyVersionPatch = "21";
        /// <summary>
        /// Equals g_sAssemblyShortVersion and the major, minor and patch constants joined with
        /// dots: 2, 3 and 21 give 2.3.21.
        /// </summary>
        public const string g_sAssemblyVersion = "2.3.21";
        public const string g_sAssemblyShortVersion = "2.3.21";
        public const string g_sAssemblyTrademark = "Obnenex";
        public const string g_sAssemblyCopyright = "Copyright Obnenex© 2013";
        /// <summary>
        /// Adds a fourth dot-separated part; its first three parts repeat g_sAssemblyVersion.
        /// </summary>
        public const string g_sAssemblyFileVersion = "2.3.21.42323";
        public const string g_sAssemblyAppUserModelID = "Obnenex.Obnenex2";
    }

    /// <summary>
    /// Separate class holding one installation-language switch, set to false.
    /// </summary>
    internal static class ProductAssemblyInfos
    {
        public const bool g_bUseEnglishAsInstallationLanguage = false;
    }
}
