/*
 * Three WPF clipboard calls are wrapped so that an ExternalException from the clipboard becomes a
 * false result the caller checks, instead of an exception it must catch. Exceptions of any other
 * type still pass through to the caller.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace FontManager.Helper
{
    /// <summary>
    /// Clipboard access that reports a failing clipboard instead of throwing.
    /// </summary>
    internal static class MyClipboard
    {
        public static bool SetData(string format, object data)
        {
            try
            {
                Clipboard.SetData(format, data);
                return true;
            }
            catch (ExternalException)
            {
                return false;
            }
        }

        /// <summary>
        /// A clipboard that cannot be read counts as holding no data of the format.
        /// </summary>
        public static bool ContainsData(string format)
        {
            try
            {
                return Clipboard.ContainsData(format);
            }
            catch (ExternalException)
            {
                return false;
            }
        }

        /// <summary>
        /// On failure data is set to null. A true result can also carry null when the format is not
        /// on the clipboard.
        /// </summary>
        public static bool GetData(string format, out object data)
        {
            try
            {
                data = Clipboard.GetData(format);
                return true;
            }
            catch (ExternalException)
            {
                data = null;
                return false;
            }
        }
    }
}
