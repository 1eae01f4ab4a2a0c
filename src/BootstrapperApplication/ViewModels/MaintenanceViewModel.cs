/*
 * Drives the maintenance screen for an installed bundle. The repair and uninstall commands set the
 * base-class InstallationMode and ask the main window view model to plan the matching launch
 * action, while engine planning callbacks hooked in the constructor adjust packages during that
 * plan. When planning completes and this view is current, the planning handlers detach. The view
 * model then shuts down on cancel, stops on a failed plan, or switches to the progress view and
 * applies. Enabled-state notifications are re-raised whenever a package or the main view model's
 * BurnInstallationState changes.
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
    /// Handles interactions in the maintenance view.
    /// </summary>
    public class MaintenanceViewModel : ViewModelBase
    {
        #region Data members
        /// <summary>
        /// The Title member.
        /// </summary>
        private string _title;
        /// <summary>
        /// The ICommand RepairCommand member.
        /// </summary>
        private ICommand _repairCommand;
        /// <summary>
        /// The ICommand UninstallCommand member.
        /// </summary>
        private ICommand _uninstallCommand;
        /// <summary>
        /// The ICommand CancelCommand member.
        /// </summary>
        private ICommand _cancelCommand;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the MaintenanceViewModel class.
        /// </summary>
        public MaintenanceViewModel(MainWindowViewModel mainViewModel)
            : base(mainViewModel)
        {
            // Sets the labels before any binding reads them; these auto-properties raise no
            // notification, so later changes to them would not reach the view.
            this.BuildStrings();

            this.MainWindowViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(MainWindowViewModel_PropertyChanged);

            // Only packages in the collection at this moment are hooked; any property change on
            // one of them re-raises the enabled flags.
            foreach (PackageInfo pi in this.Model.BundleInfo.Packages)
            {
                pi.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.pkg_PropertyChanged);
            }

            // Engine events are subscribed last; the planning callbacks act only after a command
            // has set InstallationMode to Repair or Uninstall.
            this.InitializeEvents();
        }
        #endregion

        #region Private methods
        #region Event handlers
        #region Package property changed handler
        /// <summary>
        /// Ignores which package or property changed and re-raises both enabled names, so any bound
        /// button re-reads its state.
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
        /// Gets or sets DeletePreferences.
        /// </summary>
        public bool DeletePreferences
        {
            get
            {
                // The engine variable holds "1" or "0". A missing variable reads as false, and
                // Contains is checked first so the indexer is not used for an absent name.
                return Bootstrapper.Engine.StringVariables.Contains("DELETEPREFERENCES") && Bootstrapper.Engine.StringVariables["DELETEPREFERENCES"].Equals("1");
            }
            set
            {
                // Writes straight to the engine variable and raises no PropertyChanged, so other
                // readers of DELETEPREFERENCES see the new value.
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
        /// Gets or sets DeletePreferencesText.
        /// </summary>
        public string DeletePreferencesText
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
                    // Built once on first read. It can execute only while BurnInstallationState is
                    // Present, and RepairEnabled reports exactly that condition.
                    _repairCommand = new RelayCommand(
                        param =>
                        {
                            // InstallationMode is set before PlanAction so that the planning
                            // callbacks below, which branch on it, treat this plan as a repair.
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
                // Unlike the modify screen, no feature check is added here: with the bundle
                // Present, repair is enabled whatever the packages' future states are.
                return this.RepairCommand.CanExecute(this);
            }
        }
        /// <summary>
        /// Gets the UninstallCommand command.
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
                            // Marks the mode as Uninstall before planning, so
                            // SetPackagePlannedState recomputes each package's CurrentState from
                            // its install condition.
                            this.InstallationMode = InstallationMode.Uninstall;
                            this.MainWindowViewModel.PlanAction(LaunchAction.Uninstall);
                        },

                        param => (BurnInstallationState.Present == this.BurnInstallationState));
                }

                return _uninstallCommand;
            }
        }
        /// <summary>
        /// Gets whether a MSI feature is to be installed
        /// </summary>
        public bool IsFeatureToInstall()
        {
            // Returns true at the first package that has features and is requested Present; an
            // empty package list, or no such package, gives false. Example: package A (no
            // features, Present) and package B (features, Absent) give false.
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
        /// Gets the CancelCommand.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if(_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand(
                        param =>
                        {
                            // Locks this view model instance, the same object ExecuteError locks,
                            // so this block and ExecuteError's block do not run at once.
                            lock(this)
                            {
                                // Only records the answer on the main view model; nothing is
                                // stopped here. A Yes takes effect when PlanComplete finds
                                // Canceled set, and a No clears any earlier Yes.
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
            // The keys are looked up once, at construction; none of these text properties is
            // rebuilt later.
            this.Title = Bootstrapper.GetLocString("MaintenanceTextLoc");

            this.CancelButton = Bootstrapper.GetLocString("CancelButtonLoc");
            this.UninstallButton = Bootstrapper.GetLocString("UninstallButtonLoc");
            this.RepairButton = Bootstrapper.GetLocString("MaintenanceRepairButtonLoc");
            this.DeletePreferencesText = Bootstrapper.GetLocString("UninstallPrefLoc");
        }

        private void MainWindowViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // RepairEnabled depends on BurnInstallationState through the command's condition, so
            // it is re-raised here. Title and Packages are re-raised so their bindings re-read,
            // though this handler leaves their values unchanged.
            if ("BurnInstallationState" == e.PropertyName)
            {
                OnPropertyChanged("Title");
                OnPropertyChanged("RepairEnabled");
                OnPropertyChanged("Packages");
            }
        }

        #region Event handling
        /// <summary>
        /// Subscribes to required events.
        /// </summary>
        private void InitializeEvents()
        {
            // PlanComplete later removes the three planning handlers hooked here.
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
            // Other subscribers to PlanComplete receive the same event; this check lets this
            // instance act only while MaintenanceView is the current view.
            if (typeof(MaintenanceView) != this.MainWindowViewModel.CurrentView.GetType())
            {
                // If some other event's complete call this, bail out
                return;
            }

            // Removing with a new delegate works because delegates compare equal by target and
            // method. Detaching first means a later plan does not run these handlers again.
            Bootstrapper.PlanComplete -= new EventHandler<PlanCompleteEventArgs>(this.PlanComplete);
            Bootstrapper.PlanPackageBegin -= new EventHandler<PlanPackageBeginEventArgs>(this.SetPackagePlannedState);
            Bootstrapper.PlanMsiFeature -= new EventHandler<PlanMsiFeatureEventArgs>(this.SetFeaturePlannedState);

            // A Yes in the cancel dialog ends the application here instead of applying the
            // finished plan.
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

            // The switch to the progress view is queued on the bootstrapper's dispatcher and
            // returns at once, so ApplyAction below may start before the new view is shown.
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
            PackageInfo pi = this.Model.BundleInfo.Packages.FirstOrDefault(p => p.Id == planPackageBeginEventArgs.PackageId);

            if (InstallationMode.Repair == this.InstallationMode)
            {
                // For repair, the engine's requested state for the package is overridden with the
                // package's FutureState from the model.
                planPackageBeginEventArgs.State = pi.FutureState;
            }
            else if (InstallationMode.Uninstall == this.InstallationMode)
            {
                // For uninstall, the request state is left to the engine. Instead, the package's
                // CurrentState is recomputed: Present when its InstallCondition evaluates true,
                // otherwise Absent.
                pi.CurrentState = (this.Engine.EvaluateCondition(pi.InstallCondition)) ? PackageState.Present : PackageState.Absent;
            }
        }
        /// <summary>
        /// Sets the plan state of the features.
        /// </summary>
        private void SetFeaturePlannedState(object sender, PlanMsiFeatureEventArgs planMsiFeatureEventArgs)
        {
            if (InstallationMode.Repair == this.InstallationMode)
            {
                // First throws when the engine reports a package or feature Id missing from the
                // model, so both must exist for a repair plan.
                PackageInfo pi = this.Model.BundleInfo.Packages.First(p => p.Id == planMsiFeatureEventArgs.PackageId);
                FeatureInfo fi = pi.Features.First(feat => feat.Id == planMsiFeatureEventArgs.FeatureId);

                // During repair, each feature's requested state comes from its own FutureState in
                // the model.
                planMsiFeatureEventArgs.State = fi.FutureState;
            }
        }

        private void ExecuteError(object sender, ErrorEventArgs e)
        {
            lock(this)
            {
                // InstallUserExit is recorded on the main view model as UACRefused rather than
                // shown; any other error code shows its message in a plain dialog.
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
