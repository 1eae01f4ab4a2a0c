using System.ComponentModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BootstrapperApplication.Utilities
{
    /// <summary>
    /// An MSI feature of a package, and the state chosen for it.
    /// </summary>
    public class FeatureInfo : INotifyPropertyChanged
    {
        private FeatureState _futureState;

        /// <summary>
        /// Initializes a new instance of the FeatureInfo class.
        /// </summary>
        public FeatureInfo(string id, string package, string title)
        {
            this.Id = id;
            this.Package = package;
            this.Title = title;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the id of the feature's package.
        /// </summary>
        public string Package
        {
            get;
            private set;
        }

        public string Title
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the state chosen for the feature.
        /// </summary>
        public FeatureState FutureState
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
                    PropertyChangedEventHandler handler = this.PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("FutureState"));
                    }
                }
            }
        }
    }
}
