/*
 * Drives the modify screen. Its repair and uninstall commands set the base-class InstallationMode
 * and ask the main window view model to plan, and engine planning callbacks feed the model's
 * future states for packages and features into a repair plan. Repair and uninstall are enabled in
 * turn, depending on whether any package with features is requested Present; both flags are
 * re-raised when a package or the main view model's BurnInstallationState changes. When planning
 * completes while ModifyView is current, the planning handlers detach. The view model then shuts
 * down on cancel, stops on a failed plan, or switches to the progress view and applies.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BootstrapperApplication.Enums;
using BootstrapperApplication.Utilities;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BootstrapperApplication.Views;

namespace BootstrapperApplication.ViewModels
{
    /// <summary>
    /// Handles interactions in the modify view.
    /// </summary>
    public class ModifyViewModel : ViewModelBase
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
        /// The ICommand RepairCommand members.
        /// </summary>
        private ICommand _repairCommand;
        /// <summary>
        /// The ICommand UninstallCommand members.
        /// </summary>
        private ICommand _uninstallCommand;
        /// <summary>
        /// The ICommand CancelCommand members.
        /// </summary>
        private ICommand _cancelCommand;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ModifyViewModel class.
        /// </summary>
        public ModifyViewModel(MainWindowViewModel mainViewModel)
            : base(mainViewModel)
        {
            // The labels are set before any binding exists; only Title and Subtitle notify on
            // later changes.
            this.BuildStrings();

            this.MainWindowViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MainWindowViewModel_PropertyChanged);

            foreach (PackageInfo pi in this.Model.BundleInfo.Packages)
            {
                // Hooks only the packages present now; a change to any of them re-raises both
                // enabled flags, because both depend on IsFeatureToInstall.
                pi.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.pkg_PropertyChanged);
            }

            // The planning callbacks take effect only after a command sets InstallationMode to
            // Repair.
            this.InitializeEvents();
        }
        #endregion

        #region Private methods
        #region Event handlers
        #region Package property changed handler
        /// <summary>
        /// Any package property change counts, not just FutureState, so the flags are re-read more
        /// often than they actually change.
        /// </summary>
        private void pkg_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("UninstallEnabled");
            OnPropertyChanged("RepairEnabled");
        }
        #endregion
        #endregion
        #endregion

        #region Properties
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
        /// Gets or sets DeletePreferences.
        /// </summary>
        public bool DeletePreferences
        {
            get
            {
                // Uses the same engine variable as the maintenance screen: true only when
                // DELETEPREFERENCES exists and holds "1".
                return Bootstrapper.Engine.StringVariables.Contains("DELETEPREFERENCES") && Bootstrapper.Engine.StringVariables["DELETEPREFERENCES"].Equals("1");
            }
            set
            {
                // Stores "1" or "0" in the engine. No PropertyChanged is raised, so a second
                // binding to this property would not refresh.
                Bootstrapper.Engine.StringVariables["DELETEPREFERENCES"] = (value) ? "1" : "0";
            }
        }
        /// <summary>
        /// Gets or sets UninstallButton.
        /// </summary>
        public string UninstallButton
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets RepairButton.
        /// </summary>
        public string RepairButton
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets CancelButton.
        /// </summary>
        public string CancelButton
        {
            get;
            set;
        }
        /// <summary>
        /// Gets the Packages member.
        /// </summary>
        public Collection<PackageInfo> Packages
        {
            get
            {
                return this.Model.BundleInfo.Packages;
            }
        }
        /// <summary>
        /// Gets the Features member.
        /// </summary>
        public Collection<FeatureInfo> Features
        {
            get
            {
                return this.Model.BundleInfo.Features;
            }
        }
        /// <summary>
        /// Gets the Repair command.
        /// </summary>
        public ICommand RepairCommand
        {
            get
            {
                if (_repairCommand == null)
                {
                    // Created on first read and executable only while BurnInstallationState is
                    // Present. Setting the mode first lets SetPackagePlannedState and
                    // SetFeaturePlannedState apply future states during the repair plan.
                    _repairCommand = new RelayCommand(
                        param =>
                        {
                            this.InstallationMode = InstallationMode.Repair;
                            this.MainWindowViewModel.PlanAction(LaunchAction.Repair);
                        },
                        param => (BurnInstallationState.Present == this.BurnInstallationState));
                }

                return _repairCommand;
            }
        }
        /// <summary>
        /// Gets Repair Enabled.
        /// </summary>
        public bool RepairEnabled
        {
            get
            {
                // Repair also needs at least one package with features requested Present. Example:
                // with the bundle Present and one such package, RepairEnabled is true and
                // UninstallEnabled is false; clear that request and the two values swap.
                return this.RepairCommand.CanExecute(this) && this.IsFeatureToInstall();
            }
        }
        /// <summary>
        /// Gets the Uninstall command.
        /// </summary>
        public ICommand UninstallCommand
        {
            get
            {
                if (_uninstallCommand == null)
                {
                    _uninstallCommand = new RelayCommand(
                        param =>
                        {
                            // Uninstall sets only the mode; the planning callbacks here do nothing
                            // for it, so the engine's own request states stand.
                            this.InstallationMode = InstallationMode.Uninstall;
                            this.MainWindowViewModel.PlanAction(LaunchAction.Uninstall);
                        },
                        param => (BurnInstallationState.Present == this.BurnInstallationState));
                }

                return _uninstallCommand;
            }
        }
        /// <summary>
        /// Gets Uninstall Enabled.
        /// </summary>
        public bool UninstallEnabled
        {
            // Requires the command's Present condition and no package with features requested
            // Present, so for a given package state the two buttons are never both enabled.
            get
            {
                // Only enable uninstall if repair is disabled.
                return (this.UninstallCommand.CanExecute(this) && !this.IsFeatureToInstall());
            }
        }
        /// <summary>
        /// Gets whether a MSI feature is to be installed
        /// </summary>
        public bool IsFeatureToInstall()
        {
            // Stops at the first package that has features and a FutureState of Present; no
            // packages, or none that match, give false.
            bool retVal = false;
            foreach (PackageInfo pi in this.Model.BundleInfo.Packages)
            {
                if (pi.ContainsFeatures && pi.FutureState == RequestState.Present)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }
        /// <summary>
        /// Gets the Cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand(
                        param =>
                        {
                            // Locks this instance, the same object ExecuteError locks, so the two
                            // dialog blocks do not run at once.
                            lock (this)
                            {
                                // Only records the answer. A Yes is acted on in PlanComplete,
                                // which shuts down instead of applying, and a No resets the flag.
                                if (MessageBoxResult.Yes == MessageBox.Show(Bootstrapper.GetLocString("CancelConfirmationLoc"), Bootstrapper.GetLocString("CancelButtonLoc"), System.Windows.MessageBoxButton.YesNo))
                                {
                                    this.MainWindowViewModel.Canceled = true;
                                }
                                else
                                {
                                    this.MainWindowViewModel.Canceled = false;
                                }
                            }
                        },
                        param => true);
                }

                return _cancelCommand;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Build strings based on localization values.
        /// </summary>
        private void BuildStrings()
        {
            // All labels are read once from localized strings; BurnInstallationState changes
            // re-raise Title but do not rebuild it.
            this.Title = Bootstrapper.GetLocString("ModifyTitleLoc");
            this.Subtitle = Bootstrapper.GetLocString("ModifySubtitleLoc");

            this.RepairButton = Bootstrapper.GetLocString("RepairButtonLoc");
            this.CancelButton = Bootstrapper.GetLocString("CancelButtonLoc");
            this.UninstallButton = Bootstrapper.GetLocString("UninstallButtonLoc");
        }

        private void MainWindowViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Both enabled flags depend on BurnInstallationState through the commands' conditions,
            // so they are re-raised. Title and Packages are re-raised so their bindings re-read,
            // with unchanged values.
            if ("BurnInstallationState" == e.PropertyName)
            {
                OnPropertyChanged("Title");
                OnPropertyChanged("RepairEnabled");
                OnPropertyChanged("UninstallEnabled");
                OnPropertyChanged("Packages");
            }
        }

        #region Event handling
        /// <summary>
        /// Subscribes to required events.
        /// </summary>
        private void InitializeEvents()
        {
            // PlanComplete removes the three planning handlers once it acts.
            Bootstrapper.PlanComplete += new EventHandler<PlanCompleteEventArgs>(this.PlanComplete);
            Bootstrapper.PlanPackageBegin += new EventHandler<PlanPackageBeginEventArgs>(this.SetPackagePlannedState);
            Bootstrapper.PlanMsiFeature += new EventHandler<PlanMsiFeatureEventArgs>(this.SetFeaturePlannedState);
            Bootstrapper.Error += new EventHandler<ErrorEventArgs>(this.ExecuteError);
        }
        /// <summary>
        /// Apply the action when planning is complete.
        /// </summary>
        private void PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // Other PlanComplete subscribers get the same event; this instance acts only while
            // ModifyView is on screen and otherwise leaves its handlers attached.
            if (typeof(ModifyView) != this.MainWindowViewModel.CurrentView.GetType())
            {
                // If some other event's complete call this, bail out
                return;
            }

            // Delegates with the same target and method compare equal, so these new instances
            // remove the ones added in InitializeEvents.
            Bootstrapper.PlanComplete -= new EventHandler<PlanCompleteEventArgs>(this.PlanComplete);
            Bootstrapper.PlanPackageBegin -= new EventHandler<PlanPackageBeginEventArgs>(this.SetPackagePlannedState);
            Bootstrapper.PlanMsiFeature -= new EventHandler<PlanMsiFeatureEventArgs>(this.SetFeaturePlannedState);

            // A confirmed cancel shuts the dispatcher down, and the finished plan is never
            // applied.
            if (this.MainWindowViewModel.Canceled)
            {
                this.Bootstrapper.Dispatcher.InvokeShutdown();
                return;
            }

            // A failed plan is not applied; the main view model shows the error screen.
            if (e.Status < 0)
            {
                return;
            }

            // Queued asynchronously on the bootstrapper's dispatcher, so ApplyAction in the next
            // statement can start before the progress view appears.
            this.Model.Bootstrapper.Dispatcher.BeginInvoke(
                (Action)delegate()
                {
                    this.MainWindowViewModel.CurrentView = new ProgressView(this.MainWindowViewModel.ProgressViewModel);
                });
            
            this.MainWindowViewModel.ApplyAction();
        }
        /// <summary>
        /// Sets the plan state of the package based on the future state of the PackageInfo.
        /// </summary>
        private void SetPackagePlannedState(object sender, PlanPackageBeginEventArgs planPackageBeginEventArgs)
        {
            // Only repair overrides the engine's package request; for uninstall, the engine's
            // planned state is kept.
            if (InstallationMode.Repair == this.InstallationMode)
            {
                PackageInfo pi = this.Model.BundleInfo.Packages.FirstOrDefault(p => p.Id == planPackageBeginEventArgs.PackageId);

                // The engine's requested state for the package is replaced with the model's
                // FutureState.
                planPackageBeginEventArgs.State = pi.FutureState;
            }
        }
        /// <summary>
        /// Sets the plan state of the features.
        /// </summary>
        private void SetFeaturePlannedState(object sender, PlanMsiFeatureEventArgs planMsiFeatureEventArgs)
        {
            if (InstallationMode.Repair == this.InstallationMode)
            {
                // First throws if the engine reports a package or feature Id missing from the
                // model; each feature then takes its own FutureState.
                PackageInfo pi = this.Model.BundleInfo.Packages.First(p => p.Id == planMsiFeatureEventArgs.PackageId);
                FeatureInfo fi = pi.Features.First(feat => feat.Id == planMsiFeatureEventArgs.FeatureId);

                planMsiFeatureEventArgs.State = fi.FutureState;
            }
        }

        private void ExecuteError(object sender, ErrorEventArgs e)
        {
            lock (this)
            {
                // A user-exit error code only sets UACRefused on the main view model; every other
                // error shows its message in a dialog.
                if (e.ErrorCode == (int)WixError.InstallUserExit) //operation was canceled by the user - not much to do here...
                {
                    this.MainWindowViewModel.UACRefused = true;
                }
                else
                {
                    MessageBox.Show(e.ErrorMessage);
                }
            }
        }
        #endregion
        #endregion
    }
}
