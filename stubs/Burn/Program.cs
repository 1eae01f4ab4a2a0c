// Stand-in for Burn's managed host: loads the bootstrapper application as Burn does and lets the
// Burn stand-in's engine drive it. Usage: Burn.exe [install|repair|modify|uninstall] [installed]
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Burn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            LaunchAction action = (LaunchAction)Enum.Parse(typeof(LaunchAction), args.Length > 0 ? args[0] : "install", true);
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            BurnEngine engine = new BurnEngine(folder, args.Contains("installed"));

            // Burn's managed host: a domain configured by BootstrapperCore.config beside the
            // application, the factory created there.
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = folder;
            setup.ConfigurationFile = Path.Combine(folder, "BootstrapperCore.config");
            AppDomain domain = AppDomain.CreateDomain("BootstrapperApplication", null, setup);
            BootstrapperApplicationFactory factory = (BootstrapperApplicationFactory)domain.CreateInstanceAndUnwrap(typeof(BootstrapperApplicationFactory).Assembly.FullName, typeof(BootstrapperApplicationFactory).FullName);

            Command command = CreateCommand(action);
            engine.Application = factory.Create(engine, ref command);
            engine.Application.OnStartup();

            return engine.Run();
        }

        /// <summary>
        /// Makes the command as Burn hands it: a native block that starts with the action and the
        /// display, the rest zero.
        /// </summary>
        public static Command CreateCommand(LaunchAction action)
        {
            int size = Marshal.SizeOf(typeof(Command));
            IntPtr block = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(new byte[size], 0, block, size);
                Marshal.WriteInt32(block, 0, (int)action);
                Marshal.WriteInt32(block, 4, (int)Display.Full);
                return (Command)Marshal.PtrToStructure(block, typeof(Command));
            }
            finally
            {
                Marshal.FreeHGlobal(block);
            }
        }
    }
}
