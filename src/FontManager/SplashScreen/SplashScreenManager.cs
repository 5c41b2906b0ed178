using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using FontManager.ViewModel;

namespace FontManager.SplashScreen
{
    /// <summary>
    /// Handles the visibility of the splash screen
    /// </summary>
    internal static class SplashScreenManager
    {
        #region Public methods

        /// <summary>
        /// Creates and shows the splash screen
        /// </summary>
        public static ISplashScreen CreateSplashScreen()
        {
            // The lock keeps two concurrent callers from starting two splash threads; the second
            // caller waits and then gets the view model the first one stored.
            lock (_lock)
            {
                // Check for existing splash screen window
                if (_splashVM != null)
                {
                    return _splashVM;
                }


                // Create new splash screen window but muliple ViewModels can be created (in case we get a new delegate)
                FontManagerSplashVM splashVM = new FontManagerSplashVM();

                // Lets the calling thread block until the window exists and both static fields are
                // assigned, so a CloseSplashScreen call right after creation finds them.
                AutoResetEvent uiCreated = new AutoResetEvent(false);

                // Create and show splash screen window
                Thread thread = new Thread(() =>
                {
                    // set SynchronizationContext
                    SynchronizationContext.SetSynchronizationContext(
                        new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher));

                    splashVM.Dispatcher = Dispatcher.CurrentDispatcher;

                    FontManagerSplash window = new FontManagerSplash {DataContext = splashVM};
                    // Shuts down this thread's dispatcher once the window is closed, which ends
                    // Dispatcher.Run below and lets the thread exit.
                    window.Closed += (s, e) => Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                    window.Show();
                    _splashWnd = window;
                    _splashVM = splashVM;
                    uiCreated.Set();
                    
                    // Runs the message loop for the splash window; this call returns only after
                    // the dispatcher shutdown queued by the Closed handler.
                    Dispatcher.Run();
                });
                // WPF windows need a single-threaded apartment, so this must be set before Start.
                thread.SetApartmentState(ApartmentState.STA);

                // A background thread does not keep the process alive if the app exits while the
                // splash is still open.
                thread.IsBackground = true;
                thread.Start();
                uiCreated.WaitOne();

                return splashVM;
            }
        }

        /// <summary>
        /// Closes the splash screen.
        /// Can be called from any thread.
        /// </summary>
        public static void CloseSplashScreen()
        {
            // Does nothing if no splash is showing or it has already been closed. The field is
            // read once, since the splash thread may clear it meanwhile.
            FontManagerSplashVM splashVM = _splashVM;
            if (splashVM != null)
            {
                splashVM.Dispatcher.BeginInvoke(new Action(() =>
                                                            {
                                                                // Checked again on the splash thread because an
                                                                // earlier queued close may already have cleared the
                                                                // fields; both fields are reset together so a later
                                                                // CreateSplashScreen builds a new window.
                                                                if (_splashWnd != null)
                                                                {
                                                                    _splashWnd.Close();
                                                                    _splashWnd = null;
                                                                    _splashVM = null;
                                                                }
                                                            }));
            }
        }


        /// <summary>
        /// Puts the splash screen in the foreground.
        /// Can be called from any thread.
        /// </summary>
        public static void ActivateSplash()
        {
            FontManagerSplashVM splashVM = _splashVM;
            if (splashVM != null)
            {
                splashVM.Dispatcher.BeginInvoke(new Action(() =>
                                                            {
                                                                if (_splashWnd != null)
                                                                {
                                                                    _splashWnd.Activate();
                                                                }
                                                            }));
            }
        }

        #endregion

        #region Member variables

        private static object _lock = new object();

        private static Window _splashWnd = null;
        private static FontManagerSplashVM _splashVM;

        #endregion
    }
}
