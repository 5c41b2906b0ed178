using System.Resources;
using System.Windows;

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
    }
}
