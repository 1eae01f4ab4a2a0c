/*
 * Gives each screen's view model shortcuts along one chain, from the main view model to the shared
 * model, the bootstrapper and its engine. InstallationMode, BurnInstallationState and
 * RestartRequired are not stored here but forwarded to the main view model, so every screen reads
 * the same values. A mode set by one screen therefore raises the main view model's
 * PropertyChanged, which ProgressViewModel listens to. The PropertyChanged of this base serves
 * only properties a derived class declares itself.
 */
using System.ComponentModel;
using BootstrapperApplication.Enums;
using BootstrapperApplication.Models;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperApplication.ViewModels
{
    /// <summary>
    /// Base of the screens' view models: reaches the main view model, the model and the engine.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelBase class.
        /// </summary>
        protected ViewModelBase(MainWindowViewModel mainWindowViewModel)
        {
            // Every other member dereferences this, so it must not be null.
            this.MainWindowViewModel = mainWindowViewModel;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public MainWindowViewModel MainWindowViewModel
        {
            get;
            private set;
        }

        public BootstrapperApplicationModel Model
        {
            get
            {
                return this.MainWindowViewModel.Model;
            }
        }

        public Bootstrapper Bootstrapper
        {
            get
            {
                return this.Model.Bootstrapper;
            }
        }

        public Engine Engine
        {
            get
            {
                return this.Bootstrapper.Engine;
            }
        }

        /// <summary>
        /// Gets or sets the main view model's InstallationMode, which all screens share.
        /// </summary>
        public InstallationMode InstallationMode
        {
            get
            {
                return this.MainWindowViewModel.InstallationMode;
            }
            set
            {
                // Writes through to the main view model, whose setter notifies only when the value
                // differs.
                this.MainWindowViewModel.InstallationMode = value;
            }
        }

        public BurnInstallationState BurnInstallationState
        {
            get
            {
                return this.MainWindowViewModel.BurnInstallationState;
            }
        }

        public bool RestartRequired
        {
            get
            {
                return this.MainWindowViewModel.RestartRequired;
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so that a handler removed between the check and the call cannot
            // leave a null to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
