/*
 * Confirms device-address options held in the DataContext that CommunicationSettingsDlg shares
 * with it. OK copies four toggle states into their bound sources and closes with true, and Cancel
 * closes with false.
 */
using System.Windows;
using System.Windows.Input;

namespace FontManager.Dialogs
{
    public partial class DevAdrAdvDlg : Window
    {

        public DevAdrAdvDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constant true, as in the other dialogs here that allow cancelling.
        /// </summary>
        public bool EnableCancelBtn
        {
            get
            {
                return true;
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
            // UpdateSource pushes each toggle's IsChecked into its bound property at this point.
            // The Cancel path performs no such push, so these are the only writes this code makes
            // to the shared data.
            enableDevAdr.GetBindingExpression(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty).UpdateSource();
            adrDigits1.GetBindingExpression(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty).UpdateSource();
            adrDigits2.GetBindingExpression(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty).UpdateSource();
            adrDigits3.GetBindingExpression(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty).UpdateSource();

            this.DialogResult = true;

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
            this.DialogResult = false;
        }
        #endregion //CommandHanlders

    }
}
