/*
 * Supplies localized title, subtitle and button labels plus close and restart commands for a view,
 * choosing the texts by installation mode. The strings are built once in the constructor and
 * rebuilt whenever the main window view model reports a change to InstallationMode, so the view
 * follows mode changes without being recreated. Title and Subtitle notify only when their value
 * actually changes. Both commands end the application by shutting down the bootstrapper
 * dispatcher.
 */
using System.Windows;
using BootstrapperApplication.Enums;

namespace BootstrapperApplication.ViewModels
{
    public class ErrorViewModel : ViewModelBase
    {
        private string _title;
        private string _subtitle;
        
        private System.Windows.Input.ICommand _closeCommand;
        private System.Windows.Input.ICommand _restartCommand;

        /// <summary>
        /// Strings are built before the handler is attached, so the first texts reflect the mode at
        /// construction and later mode changes reach BuildStrings through the handler.
        /// </summary>
        public ErrorViewModel(MainWindowViewModel mainViewModel) : base(mainViewModel)
        {
            this.BuildStrings();

            this.MainWindowViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.MainWindowViewModel_PropertyChanged);
        }

        public string Title
        {
            get
            {
                return this._title;
            }

            set
            {
                if (this._title != value)
                {
                    this._title = value;
                    this.OnPropertyChanged("Title");
                }

            }
        }

        public string Subtitle
        {
            get
            {
                return this._subtitle;
            }

            set
            {
                if (this._subtitle != value)
                {
                    this._subtitle = value;
                    this.OnPropertyChanged("Subtitle");
                }

            }
        }

        public string CloseButton { get; set; }
        public string RestartButton { get; set; }

        public System.Windows.Input.ICommand CloseCommand
        {
            get
            {
                if (this._closeCommand == null)
                {
                    // Created on first access and cached, so every binding gets the same instance;
                    // its can-execute predicate always returns true.
                    this._closeCommand = new RelayCommand(
                        param => this.Model.Bootstrapper.Dispatcher.InvokeShutdown(),
                        param => true);
                }

                return this._closeCommand;
            }
        }

        public System.Windows.Input.ICommand RestartCommand
        {
            get
            {
                if (this._restartCommand == null)
                {
                    this._restartCommand = new RelayCommand(
                        param =>
                        {
                            // Schedules a Windows restart five seconds out and then shuts down the
                            // dispatcher, so the application exits within that delay.
                            System.Diagnostics.Process.Start("shutdown.exe", "-r -t 5");
                            this.Model.Bootstrapper.Dispatcher.InvokeShutdown();
                        },
                        param => true);
                }

                return this._restartCommand;
            }
        }

        /// <summary>
        /// Chooses title and subtitle keys by InstallationMode and, for Install and Uninstall, also
        /// by RestartRequired, passing the bundle display name to string.Format; for example,
        /// Repair formats RepairCompleteLoc and RepairThankyouLoc with that name.
        /// </summary>
        private void BuildStrings()
        {
            // Both labels are reset on every call, so the exit text set by the UACRefused case
            // reverts when the mode later changes.
            this.CloseButton = BootstrapperApplication.Bootstrapper.GetLocString("CloseButtonLoc");
            this.RestartButton = BootstrapperApplication.Bootstrapper.GetLocString("RestartOption1Loc");
            switch (this.InstallationMode)
            {
                case InstallationMode.Install:
                    if (this.RestartRequired)
                    {
                        this.Title = string.Format(BootstrapperApplication.Bootstrapper.GetLocString("InstallRestartCompleteLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    }
                    else
                    {
                        this.Title = string.Format(BootstrapperApplication.Bootstrapper.GetLocString("InstallCompleteLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    }

                    this.Subtitle = string.Format(BootstrapperApplication.Bootstrapper.GetLocString("InstallFailLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    break;
                case InstallationMode.Uninstall:
                    if (this.RestartRequired)
                    {
                        this.Title = string.Format(BootstrapperApplication.Bootstrapper.GetLocString("UninstallRestartCompleteLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    }
                    else
                    {
                        this.Title = string.Format(BootstrapperApplication.Bootstrapper.GetLocString("UninstallCompleteLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    }

                    this.Subtitle = string.Format(BootstrapperApplication.Bootstrapper.GetLocString("InstallFailLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    break;
                case InstallationMode.Repair:
                    this.Title = string.Format(BootstrapperApplication.Bootstrapper.GetLocString("RepairCompleteLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    this.Subtitle = string.Format(BootstrapperApplication.Bootstrapper.GetLocString("RepairThankyouLoc"), this.Model.BundleInfo.BundleAttributes.DisplayName);
                    break;
                // Cancel and UACRefused use unformatted strings with an empty subtitle, so the
                // display name is not read for them.
                case InstallationMode.Cancel:
                    this.Title = BootstrapperApplication.Bootstrapper.GetLocString("CancelCompleteLoc");
                    this.Subtitle = "";
                    break;
                case InstallationMode.UACRefused:
                    this.Title = BootstrapperApplication.Bootstrapper.GetLocString("UACRefusedLoc");
                    this.Subtitle = "";
                    this.CloseButton = BootstrapperApplication.Bootstrapper.GetLocString("UACRefusedExitLoc");
                    break;
                // Any other mode clears both texts and keeps the default button labels.
                default:
                    this.Title = "";
                    this.Subtitle = "";
                    break;
            }

            // CloseButton is an auto-property without its own notification, so without this call a
            // changed label would not reach the view.
            this.OnPropertyChanged("CloseButton");
        }

        private void MainWindowViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes on the main view model are ignored.
            if ("InstallationMode" == e.PropertyName)
            {
                this.BuildStrings();
            }
        }
    }
}
