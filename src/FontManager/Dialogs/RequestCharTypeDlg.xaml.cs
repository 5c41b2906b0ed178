/*
 * Asks whether SXUserFont should be half or full height using two radio buttons. The constructor
 * checks the first button so the property has a value from the start, and callers read SXUserFont
 * after the dialog returns.
 */
#region Using

using System;
using System.Windows;
using System.Windows.Input;
using Pelmeto.SXTools.Fonts;

#endregion //Using

namespace FontManager.Dialogs
{
    public partial class RequestCharTypeDlg : Window
    {
        #region Constructors
        public RequestCharTypeDlg()
        {
            InitializeComponent();
            // Preselecting the first button makes SXUserFont return Half even if the user changes
            // nothing.
            this.radioBtnUserFont1.IsChecked = true;
        }
        #endregion //Constructors

        #region Properties
        public bool EnableCancelBtn
        {
            get
            {
                return true;
            }
        }

        public FontHeight SXUserFont
        {
            get
            {
                // IsChecked is a nullable bool, so comparing with true treats null like unchecked;
                // with neither button checked the getter throws.
                if (true == radioBtnUserFont1.IsChecked)
                {
                    return FontHeight.Half;
                }
                else if (true == radioBtnUserFont2.IsChecked)
                {
                    return FontHeight.Full;
                }
                throw new InvalidOperationException("FontHeight");
            }
        }
        #endregion //Properties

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
            // DialogResult true closes the modal dialog, and the caller then reads SXUserFont.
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
