using System.Windows.Controls;
using BootstrapperApplication.ViewModels;

namespace BootstrapperApplication.Views
{
    /// <summary>
    /// Maintenance screen: repair or uninstall of the installed bundle.
    /// </summary>
    public partial class MaintenanceView : UserControl
    {
        public MaintenanceView(MaintenanceViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
