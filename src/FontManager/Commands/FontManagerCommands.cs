/*
 * Defines the program's routed UI commands as static fields, each built by Create from a resource
 * key, a fixed command name and optional key gestures. Because the fields are static readonly, all
 * texts are read once, in the UI culture that is current when the class is first touched. Every
 * command is owned by FontManagerCommands. Create is the single path every field goes through, so
 * a change to the text lookup or the owner type applies to all commands at once.
 */
using System.Resources;
using System.Windows.Input;

namespace FontManager.Commands
{
    /// <summary>
    /// The program's commands. The display texts come from the localized resources for the
    /// current UI culture, while the command names stay fixed.
    /// </summary>
    public static class FontManagerCommands
    {
        // Declared before the commands, which read their texts from it when they are created.
        private static readonly ResourceManager _res = new ResourceManager("FontManager.Resources.LanguageResources.Local.FontManagerCommandsRes",
            typeof(App).Assembly);

        /// <summary>
        /// The third KeyGesture argument is only the display string shown next to the command text.
        /// The key and modifiers in the first two arguments decide what triggers the command, so
        /// Ctrl+N fires NewFont whatever that string says.
        /// </summary>
        public static readonly RoutedUICommand NewFont = Create("newFont_Text", "NewFont", new KeyGesture(Key.N, ModifierKeys.Control, "Ctrl+N"));
        public static readonly RoutedUICommand LoadFont = Create("loadFont_Text", "LoadFont", new KeyGesture(Key.O, ModifierKeys.Control, "Ctrl+O"));
        /// <summary>
        /// With no gestures, Create gets an empty params array, so the command gets an empty
        /// gesture collection and can only be invoked from menus, buttons or code, not by a
        /// shortcut.
        /// </summary>
        public static readonly RoutedUICommand LoadMruItem = Create("loadMruItem_Text", "LoadMruItem");
        public static readonly RoutedUICommand SaveFont = Create("saveFont_Text", "SaveFont", new KeyGesture(Key.S, ModifierKeys.Control, "Ctrl+S"));
        public static readonly RoutedUICommand SaveFontAs = Create("saveFontAs_Text", "SaveFontAs");
        public static readonly RoutedUICommand Print = Create("print_Text", "Print", new KeyGesture(Key.P, ModifierKeys.Control, "Ctrl+P"));
        public static readonly RoutedUICommand PrintPreview = Create("printPreview_Text", "PrintPreview");
        public static readonly RoutedUICommand ExportXPS = Create("exportXPS_Text", "ExportXPS");
        public static readonly RoutedUICommand Exit = Create("exit_Text", "Exit", new KeyGesture(Key.F4, ModifierKeys.Alt, "Alt+F4"));
        public static readonly RoutedUICommand CutChar = Create("cutChar_Text", "CutChar", new KeyGesture(Key.X, ModifierKeys.Control, "Ctrl+X"));
        public static readonly RoutedUICommand CopyChar = Create("copyChar_Text", "CopyChar", new KeyGesture(Key.C, ModifierKeys.Control, "Ctrl+C"));
        public static readonly RoutedUICommand PasteChar = Create("pasteChar_Text", "PasteChar", new KeyGesture(Key.V, ModifierKeys.Control, "Ctrl+V"));
        /// <summary>
        /// This is the one gesture here with ModifierKeys.None, so a plain Del press triggers
        /// ClearChar.
        /// </summary>
        public static readonly RoutedUICommand ClearChar = Create("clearChar_Text", "ClearChar", new KeyGesture(Key.Delete, ModifierKeys.None, "Del"));
        /// <summary>
        /// PreviousChar and NextChar use Ctrl+Left/Right, while ShiftCharLeft and ShiftCharRight
        /// use Ctrl+Shift+Left/Right. The pairs differ only in Shift, so dropping Shift from either
        /// pair would give two commands the same gesture.
        /// </summary>
        public static readonly RoutedUICommand PreviousChar = Create("previousChar_Text", "PreviousChar", new KeyGesture(Key.Left, ModifierKeys.Control, "Ctrl+Left"));
        public static readonly RoutedUICommand NextChar = Create("nextChar_Text", "NextChar", new KeyGesture(Key.Right, ModifierKeys.Control, "Ctrl+Right"));
        public static readonly RoutedUICommand CharBackward = Create("charBackward_Text", "CharBackward", new KeyGesture(Key.PageUp, ModifierKeys.Control, "Ctrl+PgUp"));
        public static readonly RoutedUICommand CharForward = Create("charForward_Text", "CharForward", new KeyGesture(Key.PageDown, ModifierKeys.Control, "Ctrl+PgDn"));
        public static readonly RoutedUICommand FirstChar = Create("firstChar_Text", "FirstChar", new KeyGesture(Key.Home, ModifierKeys.Control, "Ctrl+Home"));
        public static readonly RoutedUICommand LastChar = Create("lastChar_Text", "LastChar", new KeyGesture(Key.End, ModifierKeys.Control, "Ctrl+End"));
        public static readonly RoutedUICommand DefaultChar = Create("defaultChar_Text", "DefaultChar");
        public static readonly RoutedUICommand DefaultCharSet = Create("defaultCharSet_Text", "DefaultCharSet");
        public static readonly RoutedUICommand InvertChar = Create("invertChar_Text", "InvertChar", new KeyGesture(Key.I, ModifierKeys.Control, "Ctrl+I"));
        public static readonly RoutedUICommand ShiftCharUp = Create("shiftCharUp_Text", "ShiftCharUp", new KeyGesture(Key.Up, ModifierKeys.Control | ModifierKeys.Shift, "Ctrl+Shift+Up"));
        public static readonly RoutedUICommand ShiftCharDown = Create("shiftCharDown_Text", "ShiftCharDown", new KeyGesture(Key.Down, ModifierKeys.Control | ModifierKeys.Shift, "Ctrl+Shift+Down"));
        public static readonly RoutedUICommand ShiftCharLeft = Create("shiftCharLeft_Text", "ShiftCharLeft", new KeyGesture(Key.Left, ModifierKeys.Control | ModifierKeys.Shift, "Ctrl+Shift+Left"));
        public static readonly RoutedUICommand ShiftCharRight = Create("shiftCharRight_Text", "ShiftCharRight", new KeyGesture(Key.Right, ModifierKeys.Control | ModifierKeys.Shift, "Ctrl+Shift+Right"));
        public static readonly RoutedUICommand RotateCharLeft = Create("rotateCharLeft_Text", "RotateCharLeft");
        public static readonly RoutedUICommand RotateCharRight = Create("rotateCharRight_Text", "RotateCharRight");
        public static readonly RoutedUICommand RotateChar180 = Create("rotateChar180_Text", "RotateChar180");
        public static readonly RoutedUICommand RotateChar = Create("rotateChar_Text", "RotateChar");
        public static readonly RoutedUICommand FlipCharHorizontal = Create("flipCharHorizontal_Text", "FlipCharHorizontal");
        public static readonly RoutedUICommand FlipCharVertical = Create("flipCharVertical_Text", "FlipCharVertical");
        public static readonly RoutedUICommand FlipChar = Create("flipChar_Text", "FlipChar");
        public static readonly RoutedUICommand ExportToC = Create("exportToC_Text", "ExportToC");
        public static readonly RoutedUICommand ExportToCSharp = Create("exportToCSharp_Text", "ExportToCSharp");
        public static readonly RoutedUICommand ToggleConnect = Create("toggleConnect_Text", "ToggleConnect");
        public static readonly RoutedUICommand Send = Create("send_Text", "Send");
        public static readonly RoutedUICommand Receive = Create("receive_Text", "Receive");
        public static readonly RoutedUICommand ComSettings = Create("comSettings_Text", "ComSettings");
        public static readonly RoutedUICommand ToggleDefaultTB = Create("toggleDefaultTB_Text", "ToggleDefaultTB");
        public static readonly RoutedUICommand ToggleFontTB = Create("toggleFontTB_Text", "ToggleFontTB");
        public static readonly RoutedUICommand ToggleDotMatrixMargin = Create("toggleDotMatrixMargin_Text", "ToggleDotMatrixMargin");
        public static readonly RoutedUICommand CoupleDotMatrix = Create("coupleDotMatrix_Text", "CoupleDotMatrix");
        /// <summary>
        /// Key.Add and Key.Subtract are the numeric keypad plus and minus keys, so Ctrl with the
        /// main-row plus or minus key does not trigger these commands, although the display strings
        /// read Ctrl++ and Ctrl+-.
        /// </summary>
        public static readonly RoutedUICommand ZoomInc = Create("zoomInc_Text", "ZoomInc", new KeyGesture(Key.Add, ModifierKeys.Control, "Ctrl++"));
        public static readonly RoutedUICommand ZoomDec = Create("zoomDec_Text", "ZoomDec", new KeyGesture(Key.Subtract, ModifierKeys.Control, "Ctrl+-"));
        /// <summary>
        /// Its text, like every other, is fixed when the class is initialized. A language chosen at
        /// run time only shows in the command texts once the class is loaded again under the new UI
        /// culture.
        /// </summary>
        public static readonly RoutedUICommand SwitchLanguage = Create("switchLanguage_Text", "SwitchLanguage");

        /// <summary>
        /// textKey selects the localized display text, name is the culture-independent command
        /// name, and gestures becomes the command's input gesture collection in the given order.
        /// </summary>
        private static RoutedUICommand Create(string textKey, string name, params InputGesture[] gestures)
        {
            // GetString resolves textKey for the current thread's UI culture, falling back through
            // parent cultures to the neutral resources.
            return new RoutedUICommand(_res.GetString(textKey), name, typeof(FontManagerCommands), new InputGestureCollection(gestures));
        }
    }
}
