namespace BootstrapperApplication.Properties {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager, mise en cache, utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BootstrapperApplication.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string strActionCanceled {
            get {
                return ResourceManager.GetString("strActionCanceled", resourceCulture);
            }
        }

        internal static string strCanceling {
            get {
                return ResourceManager.GetString("strCanceling", resourceCulture);
            }
        }
        
        internal static string strInstallationStateUnknown {
            get {
                return ResourceManager.GetString("strInstallationStateUnknown", resourceCulture);
            }
        }

        internal static string strInstallComplete {
            get {
                return ResourceManager.GetString("strInstallComplete", resourceCulture);
            }
        }

        internal static string strInstalling {
            get {
                return ResourceManager.GetString("strInstalling", resourceCulture);
            }
        }
        
        internal static string strInstallLicenseTerms {
            get {
                return ResourceManager.GetString("strInstallLicenseTerms", resourceCulture);
            }
        }

        internal static string strInstallThankyou {
            get {
                return ResourceManager.GetString("strInstallThankyou", resourceCulture);
            }
        }

        internal static string strMessageInitialize {
            get {
                return ResourceManager.GetString("strMessageInitialize", resourceCulture);
            }
        }

        internal static string strPleaseWaitWhileCanceling {
            get {
                return ResourceManager.GetString("strPleaseWaitWhileCanceling", resourceCulture);
            }
        }
        
        internal static string strPleaseWaitWhileInstalling {
            get {
                return ResourceManager.GetString("strPleaseWaitWhileInstalling", resourceCulture);
            }
        }
        
        internal static string strPleaseWaitWhileRepairing {
            get {
                return ResourceManager.GetString("strPleaseWaitWhileRepairing", resourceCulture);
            }
        }
        
        internal static string strPleaseWaitWhileUninstalling {
            get {
                return ResourceManager.GetString("strPleaseWaitWhileUninstalling", resourceCulture);
            }
        }
        
        internal static string strRepairComplete {
            get {
                return ResourceManager.GetString("strRepairComplete", resourceCulture);
            }
        }
        
        internal static string strRepairing {
            get {
                return ResourceManager.GetString("strRepairing", resourceCulture);
            }
        }

        internal static string strRepairThankyou {
            get {
                return ResourceManager.GetString("strRepairThankyou", resourceCulture);
            }
        }

        internal static string strUninstallComplete {
            get {
                return ResourceManager.GetString("strUninstallComplete", resourceCulture);
            }
        }
        
        internal static string strUninstalling {
            get {
                return ResourceManager.GetString("strUninstalling", resourceCulture);
            }
        }
        
        internal static string strUninstallThankyou {
            get {
                return ResourceManager.GetString("strUninstallThankyou", resourceCulture);
            }
        }
    }
}
