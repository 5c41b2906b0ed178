/*
 * Splash view model that holds the Dispatcher of the thread running the window, plus an event that
 * starts unsignalled and is set once fading in has finished. Being manual-reset, it stays
 * signalled once set, so later waits return at once.
 */
using System.Threading;
using System.Windows.Threading;
using FontManager.ViewModel;


namespace FontManager.SplashScreen
{
    /// <summary>
    /// View model of the splash screen window
    /// </summary>
    class FontManagerSplashVM : ViewModelBase, ISplashScreen
    {
        #region Public properties

        public Dispatcher Dispatcher { get; set; }

        public ManualResetEvent FadingInCompleted
        {
            get { return (this._fadingInCompleted); }
        }

        #endregion


        #region Member variables

        private ManualResetEvent _fadingInCompleted = new ManualResetEvent(false);

        #endregion
    }
}
