using System.Windows.Controls;
using BootstrapperApplication.ViewModels;

namespace BootstrapperApplication.Views
{
    /// <summary>
    /// Finish screen, shown when the apply succeeded or was canceled.
    /// </summary>
    public partial class FinishView : UserControl
    {
        public FinishView(FinishViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
