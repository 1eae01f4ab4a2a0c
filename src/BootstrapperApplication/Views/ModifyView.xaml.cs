using System.Windows.Controls;
using BootstrapperApplication.ViewModels;

namespace BootstrapperApplication.Views
{
    /// <summary>
    /// Modify screen: repair or uninstall, as the chosen features decide.
    /// </summary>
    public partial class ModifyView : UserControl
    {
        public ModifyView(ModifyViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
