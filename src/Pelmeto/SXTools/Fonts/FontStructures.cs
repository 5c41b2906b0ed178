#region using

using System;
using System.Runtime.InteropServices;

#endregion

namespace Pelmeto.SXTools.Fonts
{
    #region Font attributes

    /// <summary>
    /// Specifies the spacing of a character.
    /// </summary>
    public enum FontSpacing { None, Mono, Proprotional };

    /// <summary>
    /// Specifies the height of a character.
    /// </summary>
    public enum FontHeight { None, Half, Full };
    #endregion

    /// <summary>
    /// Header information of a binary character set file.
    /// </summary>
    [Serializable]
    public struct CharsetHeader
    {
        /// <summary>
        /// Number of characters in the set.
        /// </summary>
        public Int32 charCount;

        /// <summary>
        /// Character width in pixels.
        /// </summary>
        public Int32 xPixel;

        /// <summary>
        /// character height in pixels.
        /// </summary>
        public Int32 yPixel;

        /// <summary>
        /// Left border of the character.
        /// </summary>
        public Int32 lBorder;

        /// <summary>
        /// Right border of the character.
        /// </summary>
        public Int32 rBorder;

        /// <summary>
        /// First character mapping code.
        /// </summary>
        public Int32 startMapping;

        /// <summary>
        /// Last character mapping code.
        /// </summary>
        public Int32 endMapping;

        /// <summary>
        /// Font attributes.
        /// </summary>
        public UInt32 fontSpacing;
    }

    /// <summary>
    /// Header of a sx cpu character set.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CharsetHeaderSXCpu
    {
        /// <summary>
        /// Number of characters within the font.
        /// </summary>
        internal UInt16 charCount;

        /// <summary>
        /// Character width in pixels.
        /// </summary>
        internal Byte xPixel;

        /// <summary>
        /// Character height in pixels.
        /// </summary>
        internal Byte yPixel;

        /// <summary>
        /// First map code.
        /// </summary>
        internal Byte startMapping;

        /// <summary>
        /// Last map code.
        /// </summary>
        internal Byte endMapping;

        /// <summary>
        /// Flag indicating wether the character set is mono spaced or not.
        /// </summary>
        internal Byte monoSpaced;
    }
}
