using System;
using BootstrapperApplication.Utilities;

namespace BootstrapperApplication.Models
{
    /// <summary>
    /// What the view models share: the bootstrapper, the bundle's data and the main window.
    /// </summary>
    public class BootstrapperApplicationModel
    {
        /// <summary>
        /// Initializes a new instance of the BootstrapperApplicationModel class.
        /// </summary>
        public BootstrapperApplicationModel(Bootstrapper bootstrapper)
        {
            this.Bootstrapper = bootstrapper;
            this.BundleInfo = BundleInfo.Load();
        }

        /// <summary>
        /// Gets the Bootstrapper.
        /// </summary>
        public Bootstrapper Bootstrapper
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the BundleInfo.
        /// </summary>
        public BundleInfo BundleInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the handle of the main window, the parent of the engine's Apply.
        /// </summary>
        public IntPtr WindowHandle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the code given to the engine's Quit.
        /// </summary>
        public int FinalResult
        {
            get;
            set;
        }
    }
}
