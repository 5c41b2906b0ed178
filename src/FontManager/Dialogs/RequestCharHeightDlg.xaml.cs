/*
 * Asks for a character height of 14 or 16 pixels through its own RequestCharHeightData, and strips
 * the title-bar system menu once the window is loaded. Callers read CharHeight after the dialog
 * returns.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Input;
using FontManager.Dialogs.Data;
using System.Runtime.InteropServices;  // for DllImport

namespace FontManager.Dialogs
{
    public partial class RequestCharHeightDlg : Window
    {
        /// <summary>
        /// These are the Win32 index of the window style and the style bit for the title-bar system
        /// menu, both used by Window_Loaded.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);


        private RequestCharHeightData _myData;

        public RequestCharHeightDlg()
        {
            InitializeComponent();

            // The dialog owns its data object and sets it as DataContext, so callers need not
            // supply one.
            _myData = new RequestCharHeightData();

            this.DataContext = _myData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The native handle exists by the time Loaded fires. Clearing WS_SYSMENU from the
            // current style removes the system menu and its close button while keeping every other
            // style bit.
            IntPtr myIntPtr = new WindowInteropHelper(this).Handle;

            SetWindowLong(myIntPtr, GWL_STYLE, GetWindowLong(myIntPtr, GWL_STYLE) & ~WS_SYSMENU); 


        }

        public bool EnableCancelBtn
        {
            get
            {
                // False here; the other dialogs return true.
                return false;
            }
        }

        public int CharHeight
        {
            get
            {
                // 14 wins if both flags are set, PixelHeight16 alone gives 16, and neither flag
                // set throws.
                if (true == _myData.PixelHeight14)
                {
                    return 14;
                }
                if (true == _myData.PixelHeight16)
                {
                    return 16;
                }
                
                throw new InvalidOperationException();
            }
        }


        #region CommandHanlders

        /// <summary>
        ///  CommandBinding for Ok Button
        /// </summary>
        void HandleOkCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        void HandleOkCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DialogResult = true;
        }
        /// <summary>
        ///  CommandBinding for Cancel Button
        /// </summary>
        void HandleCancelCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        void HandleCancelCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DialogResult = false;
        }
        #endregion //CommandHanlders





    }
}
