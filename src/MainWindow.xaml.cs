using System.ComponentModel;
using System.Windows;
using ZalriLor.Interfaces;
using ZalriLor.ViewModels;

namespace ZalriLor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new vmMainWindow();
        }

        /// <summary>
        /// Lets the view model keep the window open, e.g. when the user keeps unsaved changes
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = !((IClosing)DataContext).OnClosing();
        }
    }
}
