/*
 * Backs the final screen by picking a title, subtitle and button labels from localized strings,
 * according to the base-class InstallationMode and RestartRequired. It rebuilds them whenever the
 * main window view model reports an InstallationMode change. The constructor builds the strings
 * once before subscribing, so bindings find values on their first read. The close command shuts
 * down the bootstrapper's dispatcher; the restart command first launches a system restart and then
 * shuts down the same way.
 */
using System.Windows;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BootstrapperApplication.Enums;

namespace BootstrapperApplication.ViewModels
{
    /// <summary>
    /// View model of the finish view.
    /// </summary>
    public class FinishViewModel : ViewModelBase
    {
        #region Data members
        /// <summary>
        /// The Title member.
        /// </summary>
        private string _title;
        /// <summary>
        /// The Subtitle member.
        /// </summary>
        private string _subtitle;
        /// <summary>
        /// The ICommand CloseCommand member.
        /// </summary>
        private ICommand _closeCommand;
        /// <summary>
        /// The ICommand RestartCommand member.
        /// </summary>
        private ICommand _restartCommand;
        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the FinishViewModel class.
        /// </summary>
        public FinishViewModel(MainWindowViewModel mainViewModel)
            : base(mainViewModel)
        {
            // Runs before the subscription below, so the first texts come from the mode the main
            // view model holds at construction time.
            BuildStrings();

            // Each later InstallationMode change on the main view model re-runs BuildStrings.
            this.MainWindowViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MainWindowViewModel_PropertyChanged);
        }
        #endregion

        #region Bindable properties
        /// <summary>
        /// Gets or sets Title.
        /// </summary>
        public string Title
        {
            get 
            {
                return _title;
            }
            set
            {
                // Raises PropertyChanged only on an actual change, so rebuilding with the same
                // mode sends no Title notification.
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }
        /// <summary>
        /// Gets or sets Subtitle.
        /// </summary>
        public string Subtitle
        {
            get
            {
                return _subtitle;
            }
            set
            {
                if (_subtitle != value)
                {
                    _subtitle = value;
                    OnPropertyChanged("Subtitle");
                }
            }
        }
        /// <summary>
        /// Gets or sets CloseButton.
        /// </summary>
        public string CloseButton
        {
            // Auto-property: setting it raises no PropertyChanged, which is why BuildStrings
            // raises the CloseButton notification itself.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets RestartButton.
        /// </summary>
        public string RestartButton
        {
            // Also an auto-property without notification; BuildStrings sets it from the same key
            // every time, so its bound value does not go stale.
            get;
            set;
        }
        /// <summary>
        /// Gets the Close command.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    // Created lazily on first read and then reused. It can always execute, and
                    // executing it shuts down the bootstrapper's dispatcher, which ends the UI
                    // loop.
                    _closeCommand = new RelayCommand(
                        param => this.Model.Bootstrapper.Dispatcher.InvokeShutdown(),
                        param => true);
                }

                return _closeCommand;
            }
        }
        /// <summary>
        /// Gets the Restart command.
        /// </summary>
        public ICommand RestartCommand
        {
            get
            {
                if (_restartCommand == null)
                {
                    _restartCommand = new RelayCommand(
                        param =>
                            {
                                // shutdown.exe with -r -t 5 asks Windows to restart after a
                                // five-second delay. Process.Start returns without waiting for it,
                                // so the dispatcher shutdown on the next line follows immediately.
                                System.Diagnostics.Process.Start("shutdown.exe", "-r -t 5");
                                this.Model.Bootstrapper.Dispatcher.InvokeShutdown();
                            },
                        param => true);
                }

                return _restartCommand;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Construct the localizable strings based on the install action and if a restart
        /// is required.
        /// </summary>
        private void BuildStrings()
        {
            // Example: Install with RestartRequired true gives the InstallRestartCompleteLoc title
            // formatted with the bundle's display name, the InstallThankyouLoc subtitle, and the
            // RestartOption2Loc close label. Repair ignores RestartRequired for the title but
            // still uses it for the close label below.
            switch (this.InstallationMode)
            {
                case InstallationMode.Install:
                    if (this.RestartRequired)
                    {
                        this.Title = string.Format(Bootstrapper.GetLocString("InstallRestartCompleteLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    }
                    else
                    {
                        this.Title = string.Format(Bootstrapper.GetLocString("InstallCompleteLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    }
                    this.Subtitle = string.Format(Bootstrapper.GetLocString("InstallThankyouLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    break;
                case InstallationMode.Uninstall:
                    if (this.RestartRequired)
                    {
                        this.Title = string.Format(Bootstrapper.GetLocString("UninstallRestartCompleteLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    }
                    else
                    {
                        this.Title = string.Format(Bootstrapper.GetLocString("UninstallCompleteLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    }
                    this.Subtitle = string.Format(Bootstrapper.GetLocString("UninstallThankyouLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    break;
                case InstallationMode.Repair:
                    this.Title = string.Format(Bootstrapper.GetLocString("RepairCompleteLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    this.Subtitle = string.Format(Bootstrapper.GetLocString("RepairThankyouLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    break;
                // The Cancel and UACRefused texts are used unformatted, with no display name, and
                // the subtitle is cleared.
                case InstallationMode.Cancel:
                    this.Title = Bootstrapper.GetLocString("CancelCompleteLoc");
                    this.Subtitle = "";
                    break;
                case InstallationMode.UACRefused:
                    this.Title = Bootstrapper.GetLocString("UACRefusedLoc");
                    this.Subtitle = "";
                    break;
                // Any other mode blanks both texts; the button labels below are still set.
                default:
                    this.Title = "";
                    this.Subtitle = "";
                    break;
            }

            this.RestartButton = Bootstrapper.GetLocString("RestartOption1Loc");

            // When a restart is required, the close button gets the RestartOption2Loc label
            // instead of the plain close label.
            if (this.RestartRequired)
            {
                this.CloseButton = Bootstrapper.GetLocString("RestartOption2Loc");
            }
            else
            {
                this.CloseButton = Bootstrapper.GetLocString("CloseButtonLoc");
            }

            // Raised unconditionally, even when the label did not change; Title and Subtitle
            // notify through their setters instead.
            OnPropertyChanged("CloseButton");
        }

        /// <summary>
        /// Rebuilds the texts when the mode changes; BuildStrings announces the relabelled
        /// CloseButton to bindings that already read it.
        /// </summary>
        private void MainWindowViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Changes to other properties of the main view model are ignored.
            if ("InstallationMode" == e.PropertyName)
            {
                this.BuildStrings();
            }
        }
        #endregion
    }
}
