namespace BootstrapperApplication.Utilities
{
    /// <summary>
    /// The attributes of the bundle's WixBundleProperties element.
    /// </summary>
    public class BundleAttributes
    {
        /// <summary>
        /// Gets or sets the bundle's display name.
        /// </summary>
        public string DisplayName
        {
            get;
            set;
        }
    }
}
