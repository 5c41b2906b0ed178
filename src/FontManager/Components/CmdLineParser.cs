/*
 * Reads the process's command-line arguments for a file name given with the "/o" switch and stores
 * it, so that its extension can be asked for later. GetOpenFile has to run first, because
 * GetOpenFileExtension only reads the value it saved.
 */
using System;
using System.IO;

namespace FontManager.Components
{
    static class CmdLineParser
    {
        
        private const string OPEN_SWITCH = "/o";
        private static string openFile = "";

        #region settings
        /// <summary>
        /// Parses the command line for the file to open
        /// </summary>
        public static string GetOpenFile()
        {
            string[] args = Environment.GetCommandLineArgs();
            if (args.Length <= 1)
            {
                return "";
            }
            string ret = "";
            // The loop starts at index 0, so args[0] (the program itself) is checked too. The
            // first argument that matches wins because of the break. For example, "/oFont.fnt"
            // gives "Font.fnt".
            for (int i = 0; i < args.Length; i++)
            {
                string s = args[i];
                if (s.StartsWith(OPEN_SWITCH))
                {
                    ret = s.Substring(OPEN_SWITCH.Length, s.Length - OPEN_SWITCH.Length);
                    ret = ret.Trim();
                    // After a space the name arrives as the next argument.
                    if (ret.Length == 0 && i + 1 < args.Length)
                        ret = args[i + 1].Trim();
                    break;
                }
            }

            openFile = ret;
            return ret;
        }

        public static string GetOpenFileExtension()
        {
            // Trimming '.' turns ".fnt" into "fnt". A name with no extension gives "".
            return Path.GetExtension(openFile).Trim(new char[] { '.' });
        }

        #endregion
    }
}
