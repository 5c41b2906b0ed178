/*
 * Code-behind for the splash window. When the storyboard wired to Storyboard_Completed finishes,
 * it signals FadingInCompleted on the window's data context, which is expected to be a
 * FontManagerSplashVM, so a thread waiting on that event can go on.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using FontManager.ViewModel;


namespace FontManager.SplashScreen
{
    /// <summary>
    /// Interaction logic for FontManagerSplash.xaml
    /// </summary>
    public partial class FontManagerSplash
    {
        public FontManagerSplash()
        {
            this.InitializeComponent();
        }

        #region UI Eventhandler

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            (this.DataContext as FontManagerSplashVM).FadingInCompleted.Set();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
        }

        #endregion
    }
}
