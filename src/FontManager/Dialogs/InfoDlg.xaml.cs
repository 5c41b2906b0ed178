/*
 * Window whose OK returns true, which any mouse press closes, and whose hyperlinks are started as
 * separate processes.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;


namespace FontManager.Dialogs
{
    public partial class InfoDlg : Window
    {

        public InfoDlg()
        {
            InitializeComponent();
        }
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the event handled stops further routing of the navigation request.
            e.Handled = true;
        }
    }
}
