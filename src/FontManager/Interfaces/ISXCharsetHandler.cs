#region using

using Pelmeto.SXTools.Fonts;

#endregion

namespace FontManager.Interfaces
{
    /// <summary>
    /// Defines the attributes of a SXCharacterSet handler.
    /// </summary>
    interface ISXCharsetHandler
    {
        /// <summary>
        /// Gets or sets the SXCharacterSet. 
        /// </summary>
        SXCharacterSet CharacterSet { get; set; }

        /// <summary>
        /// Gets or sets the name of the font file.
        /// </summary>
        string FontFileName { get; set; }

        /// <summary>
        /// Gets or sets the CharacterSetModified flag.
        /// </summary>
        bool CharacterSetModified { get; set; }
    }
}
