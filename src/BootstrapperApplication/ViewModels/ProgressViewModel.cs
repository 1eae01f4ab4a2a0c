/*
 * Supplies the title, subtitle and percentage that the progress screen binds to. The constructor
 * builds the two texts from the shared InstallationMode, then listens to the main view model and
 * rebuilds them whenever that mode changes, so a switch to Cancel during an apply also changes the
 * texts shown. Progress is written from outside, by the main view model's ExecuteProgress handler
 * with the engine's overall percentage. The texts come from the resources, so they follow the
 * culture that Run may set before the window is created.
 */
using BootstrapperApplication.Enums;
using BootstrapperApplication.Properties;

namespace BootstrapperApplication.ViewModels
{
    /// <summary>
    /// View model of the progress view: texts of the current mode and the apply's progress.
    /// </summary>
    public class ProgressViewModel : ViewModelBase
    {
        private string _title;
        private string _subtitle;
        private int _progress;

        /// <summary>
        /// Initializes a new instance of the ProgressViewModel class.
        /// </summary>
        public ProgressViewModel(MainWindowViewModel mainViewModel)
            : base(mainViewModel)
        {
            // Fills the texts for the mode in effect when this object is created; the main view
            // model creates it in its own constructor, before detection has chosen a mode.
            this.BuildStrings();

            // Without this subscription the texts would stay those of the mode at construction.
            this.MainWindowViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.MainWindowViewModel_PropertyChanged);
        }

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
        /// Gets or sets the progress, 0 to 100.
        /// </summary>
        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                // Equal percentages raise no notification, so repeated engine reports of the same
                // value cause no rebinding.
                if (_progress != value)
                {
                    _progress = value;
                    OnPropertyChanged("Progress");
                }
            }
        }

        private void BuildStrings()
        {
            switch (this.InstallationMode)
            {
                case InstallationMode.Install:
                    this.Title = Resources.strInstalling;
                    this.Subtitle = Resources.strPleaseWaitWhileInstalling;
                    break;
                case InstallationMode.Repair:
                    this.Title = Resources.strRepairing;
                    this.Subtitle = Resources.strPleaseWaitWhileRepairing;
                    break;
                case InstallationMode.Uninstall:
                    this.Title = Resources.strUninstalling;
                    this.Subtitle = Resources.strPleaseWaitWhileUninstalling;
                    break;
                case InstallationMode.Cancel:
                    this.Title = Resources.strCanceling;
                    this.Subtitle = Resources.strPleaseWaitWhileCanceling;
                    break;
                // Any other mode, such as UACRefused, clears both texts rather than keeping those
                // of the previous mode.
                default:
                    this.Title = null;
                    this.Subtitle = null;
                    break;
            }
        }

        private void MainWindowViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Compares with the literal name the main view model passes to its OnPropertyChanged;
            // if that string changed, the texts would stop following the mode without any error.
            if ("InstallationMode" == e.PropertyName)
            {
                this.BuildStrings();
            }
        }
    }
}
