using System.Windows;
using BootstrapperApplication.ViewModels;

namespace BootstrapperApplication.Views
{
    /// <summary>
    /// The wizard's window; it shows the current view of its view model.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow(MainWindowViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = viewModel;

            // Closing the window ends the dispatcher loop, and with it the wizard.
            this.Closed += (sender, e) => this.Dispatcher.InvokeShutdown();
        }
    }
}
