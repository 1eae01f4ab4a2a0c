/*
 * Holds compile-time device constants: a display name, a filter-name prefix, a headphone filter
 * name, a list of hardware IDs and the chosen jack-sensing API, plus two enums. Being const, each
 * value is copied into callers when they compile, so a change takes effect only after those
 * callers are rebuilt.
 */
namespace ProductInfos
{
    internal static class Device
    {
        /// <summary>
        /// Same text as g_sAssemblyProduct in ProductAssembliesInfos, but the two are separate
        /// literals, so change both together.
        /// </summary>
        public const string g_sVADFilterNamePrefix = "Obnenex2";
        public const string g_sName = "Obnenex Audio Controller";
        /// <summary>
        /// One string with entries split by '|'. Each entry is a subsys_ token or a vid_&amp;pid_
        /// pair, so readers must split on '|' only, since the '&amp;' belongs inside an entry.
        /// </summary>
        public const string g_HwidList = "subsys_1462115A|subsys_14621125|subsys_1462114B|subsys_1462114D|subsys_14621158|subsys_1462116B|subsys_14621139|subsys_1462D883|subsys_1462D968|subsys_1462D976|subsys_1462D977|subsys_1462D978|subsys_1462DA11|subsys_1462DA12|subsys_14621164|subsys_14621155|subsys_14621180|subsys_1462116A|subsys_1462B089|subsys_1462B090|subsys_1462B106|subsys_1462B127|subsys_1462AEA1|vid_1462&pid_D966|vid_0D8C&pid_5200|subsys_1462AF1C|vid_1462&pid_AF1C|subsys_1462116D|subsys_1462116C|subsys_1462115B|subsys_14621171|vid_1462&pid_1171|subsys_14621143|subsys_1462116E|subsys_14621190|subsys_1462119A|subsys_1462114F|subsys_1462115E|subsys_1462AEA2|subsys_1462AF19|subsys_1462111B|subsys_14621148|subsys_1462115C|subsys_1462114A|subsys_14621138|subsys_1462114C|subsys_14621149|subsys_1462115D|subsys_14621118|subsys_14621134|subsys_14621123|subsys_1462ACB7|subsys_1462AE6B|subsys_1462AE6C|subsys_1462AE6F|subsys_1462AF18|subsys_14621192|subsys_1462B901|subsys_1462B902|subsys_1462DA16|subsys_1462DA20|subsys_1462DA21|subsys_1462119B|subsys_1462B903|subsys_1462119C|subsys_146211AF|subsys_1462D992|subsys_146211AC|subsys_146211AD|subsys_146211BC|subsys_146211AE|subsys_146211B1|subsys_146211C6|subsys_146211C8|subsys_146211D8|subsys_146211C9|subsys_146211CA|subsys_146211D5|subsys_146211D6|subsys_146211D7|subsys_146211C0|subsys_1462B906|subsys_1462B907|subsys_1462B908|subsys_146211C9|subsys_146211D8|subsys_146211D6|subsys_146211C8|subsys_146211E5|subsys_146211E7|subsys_1462B909|subsys_1462DA58|subsys_1462DA57|subsys_1462DA78|subsys_1462DA62|subsys_1462DA59|subsys_1462DA63|subsys_1462DA64|subsys_1462DA65|subsys_1462DA66|subsys_1462DA68|subsys_1462DA69|subsys_1462B912|subsys_146211DC|subsys_146211E8|subsys_146211DD|subsys_146211DE|subsys_146211F3|subsys_146211E9|subsys_146211F2|subsys_1462DA31|subsys_1462DA35|subsys_1462DA32|subsys_1462DB00|subsys_1462DA33|subsys_1462DA34|subsys_146211F7|subsys_146211F9|subsys_146211FB|subsys_14621201|subsys_14621202|subsys_14621205|subsys_1462120B|subsys_1462120C|subsys_1462120D|subsys_1462120E|subsys_1462DA40|subsys_1462DB08|subsys_14621207|subsys_1462FA70|subsys_1462FA82|subsys_146211C7|subsys_1462CA90|subsys_1462CA95|subsys_1462CB05|subsys_1462DB36|subsys_1462CA91|subsys_1462CA92|subsys_1462CB06";
        public const string g_sPhysicalHeadphonesFilterName = "hpouttopo";
        /// <summary>
        /// Set to eJackSensWindows, which is 0.
        /// </summary>
        public const EJackSensAPI g_eJackAPI = EJackSensAPI.eJackSensWindows;

        public enum EJackSensAPI
        {
            eJackSensWindows = 0,
            /// <summary>
            /// Takes the value 1 implicitly, one above the previous member.
            /// </summary>
            eJackSensRealtek,
        };

        public enum EImpedanceValues
        {
            /// <summary>
            /// eHighImpedance and eNormal both equal 0, so a 0 value compares equal to either name
            /// and ToString shows only one of them.
            /// </summary>
            eLowImpedance = -12,
            eMediumImpedance = -6,
            eHighImpedance = 0,
            eNormal = 0,
            eHigh = 10,
            eExtra = 20
        }
    }
}
