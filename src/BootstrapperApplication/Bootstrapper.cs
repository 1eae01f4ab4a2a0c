using System.Globalization;
using System.Windows.Interop;
using System.Windows.Threading;
using BootstrapperApplication.Models;
using BootstrapperApplication.ViewModels;
using BootstrapperApplication.Views;
using ProductInfos;

namespace BootstrapperApplication
{
    /// <summary>
    /// The bootstrapper application that Burn loads: shows the wizard and drives the engine.
    /// </summary>
    public class Bootstrapper : Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication
    {
        /// <summary>
        /// Gets the dispatcher of the UI thread, the one that runs Run.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the localized string of the given id.
        /// </summary>
        public static string GetLocString(string id)
        {
            return Properties.Resources.ResourceManager.GetString(id, Properties.Resources.Culture);
        }

        /// <summary>
        /// Shows the main window, detects, runs the dispatcher loop, then quits the engine with the
        /// result code.
        /// </summary>
        protected override void Run()
        {
            if (ProductAssemblyInfos.g_bUseEnglishAsInstallationLanguage)
            {
                // The neutral resources are the English ones.
                Properties.Resources.Culture = CultureInfo.InvariantCulture;
            }

            this.Dispatcher = Dispatcher.CurrentDispatcher;

            BootstrapperApplicationModel model = new BootstrapperApplicationModel(this);
            MainWindowViewModel viewModel = new MainWindowViewModel(model);
            this.ShowMainWindow(viewModel);

            this.Engine.Detect();

            Dispatcher.Run();

            this.Engine.Quit(model.FinalResult);
        }

        /// <summary>
        /// Creates and shows the main window, and keeps its handle for Apply.
        /// </summary>
        private void ShowMainWindow(MainWindowViewModel viewModel)
        {
            MainWindow window = new MainWindow(viewModel);
            viewModel.Model.WindowHandle = new WindowInteropHelper(window).EnsureHandle();
            window.Show();
        }
    }
}
