using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using ProductInfos;

[assembly: AssemblyTitle("BootstrapperApplication")]
[assembly: AssemblyDescription(ProductAssembliesInfos.g_sAssemblyDisplayProductName + " setup")]
[assembly: AssemblyCompany(ProductAssembliesInfos.g_sAssemblyCompany)]
[assembly: AssemblyProduct(ProductAssembliesInfos.g_sAssemblyDisplayProductName)]
[assembly: AssemblyCopyright(ProductAssembliesInfos.g_sAssemblyCopyright)]
[assembly: AssemblyTrademark(ProductAssembliesInfos.g_sAssemblyTrademark)]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion(ProductAssembliesInfos.g_sAssemblyVersion)]
[assembly: AssemblyFileVersion(ProductAssembliesInfos.g_sAssemblyFileVersion)]

// Burn's managed host creates the class named here.
[assembly: BootstrapperApplication(typeof(BootstrapperApplication.Bootstrapper))]
