using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BootstrapperApplication.Utilities
{
    /// <summary>
    /// The bundle's data, read from the BootstrapperApplicationData.xml that Burn writes beside the
    /// bootstrapper application.
    /// </summary>
    public class BundleInfo
    {
        private static readonly XNamespace DataNamespace = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";

        /// <summary>
        /// Initializes a new instance of the BundleInfo class.
        /// </summary>
        public BundleInfo()
        {
            this.BundleAttributes = new BundleAttributes();
            this.Packages = new Collection<PackageInfo>();
            this.Features = new Collection<FeatureInfo>();
        }

        /// <summary>
        /// Gets the bundle's attributes.
        /// </summary>
        public BundleAttributes BundleAttributes
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the packages of the bundle.
        /// </summary>
        public Collection<PackageInfo> Packages
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the features of all packages.
        /// </summary>
        public Collection<FeatureInfo> Features
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads the bundle's data from BootstrapperApplicationData.xml beside this assembly.
        /// </summary>
        public static BundleInfo Load()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(BundleInfo).Assembly.Location), "BootstrapperApplicationData.xml");
            XElement root = XElement.Load(path);
            BundleInfo bundleInfo = new BundleInfo();

            bundleInfo.BundleAttributes.DisplayName = (string)root.Element(DataNamespace + "WixBundleProperties").Attribute("DisplayName");

            foreach (XElement package in root.Elements(DataNamespace + "WixPackageProperties"))
            {
                bundleInfo.Packages.Add(new PackageInfo((string)package.Attribute("Package"), (string)package.Attribute("DisplayName"), (string)package.Attribute("InstallCondition")));
            }

            foreach (XElement feature in root.Elements(DataNamespace + "WixPackageFeatureInfo"))
            {
                FeatureInfo featureInfo = new FeatureInfo((string)feature.Attribute("Feature"), (string)feature.Attribute("Package"), (string)feature.Attribute("Title"));
                bundleInfo.Packages.First(p => p.Id == featureInfo.Package).AddFeature(featureInfo);
                bundleInfo.Features.Add(featureInfo);
            }

            return bundleInfo;
        }
    }
}
