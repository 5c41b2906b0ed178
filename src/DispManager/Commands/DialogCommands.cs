/*
 * Creates one shared OK and one shared Cancel routed UI command for dialogs, taking their display
 * texts from a localized resource set once, and the properties always return those two instances.
 */
using System.Resources;
using System.Windows.Input;

namespace DispManager.Commands
{
    public static class DialogCommands
    {
        private static RoutedUICommand _ok;
        private static RoutedUICommand _cancel;
        private static ResourceManager _res;

        /// <summary>
        /// Initializes an instance of the class.
        /// </summary>
        static DialogCommands()
        {
            // The base name must match a resource set embedded in the assembly of App, or the
            // GetString calls below throw.
            _res = new ResourceManager("FontManager.Resources.LanguageResources.Local.DialogCommandsRes",
                typeof(FontManager.App).Assembly);
            _ok = new RoutedUICommand((_res.GetString("ok_Text")), "OK", typeof(DialogCommands));
            _cancel = new RoutedUICommand(_res.GetString("cancel_Text"), "Cancel", typeof(DialogCommands));
        }

        public static RoutedUICommand Ok
        {
            get { return _ok; }
        }

        public static RoutedUICommand Cancel
        {
            get { return _cancel; }
        }
    }
}
