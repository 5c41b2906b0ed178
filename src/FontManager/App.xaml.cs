using System;
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Windows;
using FontManager.Components.Storage;
using FontManager.SplashScreen;

namespace FontManager
{
    /// <summary>
    /// The application.
    /// </summary>
    public partial class App : Application
    {
        private static readonly ResourceManager _resx = new ResourceManager("FontManager.Resources.LanguageResources.Local.AppRes", typeof(App).Assembly);

        /// <summary>
        /// Gets the application's resources: the program's name and its common texts.
        /// </summary>
        public static ResourceManager Resx
        {
            get { return _resx; }
        }

        #region Start-up

        /// <summary>
        /// Sets the saved interface language, shows the splash screen while the main window is
        /// built and closes it once the window has drawn its content.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Must come before the first text is read: FontManagerCommands reads its texts once,
            // when its type is first used by the main window.
            SetUICulture();

            SplashScreenManager.CreateSplashScreen();

            MainWindow mainWindow = new MainWindow();
            this.MainWindow = mainWindow;
            mainWindow.ContentRendered += HandleMainWindowContentRendered;
            mainWindow.Show();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The language chosen with SwitchLanguage is saved and takes effect here, at the next
        /// start; auto keeps the operating system's UI culture.
        /// </summary>
        private static void SetUICulture()
        {
            UILang lang = new LayoutSettings().Language;
            if (lang == UILang.auto)
                return;

            CultureInfo culture = new CultureInfo(lang.ToString());
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }

        private void HandleMainWindowContentRendered(object sender, EventArgs e)
        {
            ((Window)sender).ContentRendered -= HandleMainWindowContentRendered;
            SplashScreenManager.CloseSplashScreen();
        }

        #endregion
    }
}
