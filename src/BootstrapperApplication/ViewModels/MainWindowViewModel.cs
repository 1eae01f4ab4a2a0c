using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using BootstrapperApplication.Enums;
using BootstrapperApplication.Models;
using BootstrapperApplication.Utilities;
using BootstrapperApplication.Views;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperApplication.ViewModels
{
    /// <summary>
    /// View model of the main window: follows the engine from detect to apply and shows the
    /// screens.
    /// </summary>
    public class MainWindowViewModel : INotifyPropertyChanged
    {
        #region Data members
        /// <summary>
        /// The view shown; typed object so that this class loads where WPF is absent.
        /// </summary>
        private object _currentView;
        private InstallationMode _installationMode;
        private BurnInstallationState _burnInstallationState;
        private bool _canceled;
        /// <summary>
        /// Set from PlanAction until the engine completes the plan.
        /// </summary>
        private bool _planning;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the MainWindowViewModel class.
        /// </summary>
        public MainWindowViewModel(BootstrapperApplicationModel model)
        {
            this.Model = model;
            this.ProgressViewModel = new ProgressViewModel(this);

            this.Bootstrapper.DetectBegin += new EventHandler<DetectBeginEventArgs>(this.DetectBegin);
            this.Bootstrapper.DetectPackageComplete += new EventHandler<DetectPackageCompleteEventArgs>(this.DetectPackageComplete);
            this.Bootstrapper.DetectMsiFeature += new EventHandler<DetectMsiFeatureEventArgs>(this.DetectMsiFeature);
            this.Bootstrapper.DetectComplete += new EventHandler<DetectCompleteEventArgs>(this.DetectComplete);
            this.Bootstrapper.PlanComplete += new EventHandler<PlanCompleteEventArgs>(this.PlanComplete);
            this.Bootstrapper.ApplyBegin += new EventHandler<ApplyBeginEventArgs>(this.ApplyBegin);
            this.Bootstrapper.ExecuteProgress += new EventHandler<ExecuteProgressEventArgs>(this.ExecuteProgress);
            this.Bootstrapper.ApplyComplete += new EventHandler<ApplyCompleteEventArgs>(this.ApplyComplete);
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties
        public BootstrapperApplicationModel Model
        {
            get;
            private set;
        }

        public Bootstrapper Bootstrapper
        {
            get
            {
                return this.Model.Bootstrapper;
            }
        }

        public ProgressViewModel ProgressViewModel
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the view shown in the main window.
        /// </summary>
        public object CurrentView
        {
            get
            {
                return _currentView;
            }
            set
            {
                if (_currentView != value)
                {
                    _currentView = value;
                    OnPropertyChanged("CurrentView");
                }
            }
        }

        public InstallationMode InstallationMode
        {
            get
            {
                return _installationMode;
            }
            set
            {
                if (_installationMode != value)
                {
                    _installationMode = value;
                    OnPropertyChanged("InstallationMode");
                }
            }
        }

        public BurnInstallationState BurnInstallationState
        {
            get
            {
                return _burnInstallationState;
            }
            set
            {
                if (_burnInstallationState != value)
                {
                    _burnInstallationState = value;
                    OnPropertyChanged("BurnInstallationState");
                }
            }
        }

        public bool RestartRequired
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets whether the engine reported a refused elevation.
        /// </summary>
        public bool UACRefused
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether the user confirmed the cancel. Confirmed while no plan is in
        /// flight, it ends the wizard; a plan in flight is ended by its PlanComplete handler.
        /// </summary>
        public bool Canceled
        {
            get
            {
                return _canceled;
            }
            set
            {
                _canceled = value;
                if (value)
                {
                    this.Model.FinalResult = (int)WixError.InstallUserExit;
                    if (!_planning)
                    {
                        this.Bootstrapper.Dispatcher.InvokeShutdown();
                    }
                }
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Asks the engine to plan the action.
        /// </summary>
        public void PlanAction(LaunchAction action)
        {
            _planning = true;
            this.Bootstrapper.Engine.Plan(action);
        }

        /// <summary>
        /// Asks the engine to apply the plan, with the main window as parent.
        /// </summary>
        public void ApplyAction()
        {
            this.Bootstrapper.Engine.Apply(this.Model.WindowHandle);
        }
        #endregion

        #region Private methods
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Shows a view, created on the UI thread; engine events arrive on the engine's thread.
        /// </summary>
        private void ShowView(Func<object> createView)
        {
            this.Bootstrapper.Dispatcher.BeginInvoke(
                DispatcherPriority.Normal,
                (Action)delegate()
                {
                    this.CurrentView = createView();
                });
        }

        #region Engine events
        private void DetectBegin(object sender, DetectBeginEventArgs e)
        {
            this.BurnInstallationState = e.Installed ? BurnInstallationState.Present : BurnInstallationState.NotPresent;
        }

        private void DetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            PackageInfo pi = this.Model.BundleInfo.Packages.First(p => p.Id == e.PackageId);
            pi.CurrentState = e.State;
            pi.FutureState = (PackageState.Present == e.State) ? RequestState.Present : RequestState.Absent;
        }

        private void DetectMsiFeature(object sender, DetectMsiFeatureEventArgs e)
        {
            PackageInfo pi = this.Model.BundleInfo.Packages.First(p => p.Id == e.PackageId);
            pi.Features.First(f => f.Id == e.FeatureId).FutureState = e.State;
        }

        /// <summary>
        /// Shows the first screen, or plans the install when the bundle is absent.
        /// </summary>
        private void DetectComplete(object sender, DetectCompleteEventArgs e)
        {
            if (LaunchAction.Modify == this.Bootstrapper.Command.Action)
            {
                ModifyViewModel modifyViewModel = new ModifyViewModel(this);
                this.ShowView(() => new ModifyView(modifyViewModel));
            }
            else if (BurnInstallationState.Present == this.BurnInstallationState)
            {
                MaintenanceViewModel maintenanceViewModel = new MaintenanceViewModel(this);
                this.ShowView(() => new MaintenanceView(maintenanceViewModel));
            }
            else
            {
                this.InstallationMode = InstallationMode.Install;
                this.PlanAction(LaunchAction.Install);
            }
        }

        /// <summary>
        /// Ends the plan in flight: a failed plan shows the error screen; the install plan, which no
        /// screen started, is applied here.
        /// </summary>
        private void PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            _planning = false;
            if (e.Status < 0)
            {
                this.BurnInstallationState = BurnInstallationState.Failed;
                this.Model.FinalResult = e.Status;
                ErrorViewModel errorViewModel = new ErrorViewModel(this);
                this.ShowView(() => new ErrorView(errorViewModel));
            }
            else if (InstallationMode.Install == this.InstallationMode)
            {
                this.ShowView(() => new ProgressView(this.ProgressViewModel));
                this.ApplyAction();
            }
        }

        private void ApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            this.BurnInstallationState = BurnInstallationState.Applying;
        }

        private void ExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            this.ProgressViewModel.Progress = e.OverallPercentage;
        }

        /// <summary>
        /// Keeps the result and shows the finish screen on success or cancel, the error screen
        /// on failure.
        /// </summary>
        private void ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            // Status is an HRESULT; its low word carries the Windows error code.
            bool canceled = (int)WixError.InstallUserExit == (e.Status & 0xFFFF);

            this.RestartRequired = (ApplyRestart.RestartRequired == e.Restart);
            this.BurnInstallationState = (e.Status >= 0) ? BurnInstallationState.Applied : BurnInstallationState.Failed;
            this.Model.FinalResult = canceled ? (int)WixError.InstallUserExit : e.Status;

            if (this.UACRefused)
            {
                this.InstallationMode = InstallationMode.UACRefused;
            }
            else if (canceled)
            {
                this.InstallationMode = InstallationMode.Cancel;
            }

            if (e.Status >= 0 || canceled)
            {
                FinishViewModel finishViewModel = new FinishViewModel(this);
                this.ShowView(() => new FinishView(finishViewModel));
            }
            else
            {
                ErrorViewModel errorViewModel = new ErrorViewModel(this);
                this.ShowView(() => new ErrorView(errorViewModel));
            }
        }
        #endregion
        #endregion
    }
}
