using System.Windows.Controls;
using BootstrapperApplication.ViewModels;

namespace BootstrapperApplication.Views
{
    /// <summary>
    /// Error screen, shown when the apply failed.
    /// </summary>
    public partial class ErrorView : UserControl
    {
        public ErrorView(ErrorViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
