using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperApplication.Utilities
{
    /// <summary>
    /// A package of the bundle, its features, its detected state and the state chosen for it.
    /// </summary>
    public class PackageInfo : INotifyPropertyChanged
    {
        private PackageState _currentState;
        private RequestState _futureState;

        /// <summary>
        /// Initializes a new instance of the PackageInfo class.
        /// </summary>
        public PackageInfo(string id, string displayName, string installCondition)
        {
            this.Id = id;
            this.DisplayName = displayName;
            this.InstallCondition = installCondition;
            this.Features = new Collection<FeatureInfo>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id
        {
            get;
            private set;
        }

        public string DisplayName
        {
            get;
            private set;
        }

        public string InstallCondition
        {
            get;
            private set;
        }

        public Collection<FeatureInfo> Features
        {
            get;
            private set;
        }

        public bool ContainsFeatures
        {
            get
            {
                return this.Features.Count > 0;
            }
        }

        /// <summary>
        /// Gets or sets the state detected on the machine.
        /// </summary>
        public PackageState CurrentState
        {
            get
            {
                return _currentState;
            }
            set
            {
                if (_currentState != value)
                {
                    _currentState = value;
                    OnPropertyChanged("CurrentState");
                }
            }
        }

        /// <summary>
        /// Gets or sets the state chosen for the package.
        /// </summary>
        public RequestState FutureState
        {
            get
            {
                return _futureState;
            }
            set
            {
                if (_futureState != value)
                {
                    _futureState = value;
                    OnPropertyChanged("FutureState");
                }
            }
        }

        /// <summary>
        /// Adds a feature; the package is then chosen present while one of its features is chosen
        /// local.
        /// </summary>
        public void AddFeature(FeatureInfo feature)
        {
            this.Features.Add(feature);
            feature.PropertyChanged += (sender, e) =>
            {
                this.FutureState = this.Features.Any(f => f.FutureState == FeatureState.Local) ? RequestState.Present : RequestState.Absent;
            };
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
