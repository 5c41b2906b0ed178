namespace FontManager.Helper
{
    /// <summary>
    /// File dialog filters of the program's file types.
    /// </summary>
    internal static class MyFiles
    {
        /// <summary>
        /// Font files, the extension the command line opens.
        /// </summary>
        public const string FontFilter = "Font files (*.sxf)|*.sxf";

        /// <summary>
        /// Text files, the target of the exports.
        /// </summary>
        public const string TextFilter = "Text files (*.txt)|*.txt";
    }
}
