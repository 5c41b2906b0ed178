/*
 * Window with a settable Message string and no logic beyond loading its markup.
 */
using System.Windows;
using DispManager.Communication;

namespace FontManager.Dialogs
{
    public partial class ConnectDlg : Window
    {
        public string Message { get; set; }

        public ConnectDlg()
        {
            InitializeComponent();
        }
    }
}
