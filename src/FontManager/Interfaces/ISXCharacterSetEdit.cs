#region using

using System;
using System.Linq;

#endregion

namespace FontManager.Interfaces
{
    /// <summary>
    /// Operations required for SXCharacterSetEdit, e.g. from MainWindow.
    /// </summary>
    internal interface ISXCharacterSetEdit
    {
        /// <summary>
        /// Gets the start of mapping value.
        /// </summary>
        int StartMapping { get; }

        /// <summary>
        /// Gets the end of mapping value.
        /// </summary>
        int EndMapping { get; }

        /// <summary>
        /// Gets the current mapping code selected in the ui by the user.
        /// </summary>
        int CurrentMapCode { get; }

        /// <summary>
        /// Gets the x pixel dimension.
        /// </summary>
        int XPixel { get; }

        /// <summary>
        /// Gets the y pixel dimension.
        /// </summary>
        int YPixel { get; }

        /// <summary>
        /// True if the font is monospaced.
        /// </summary>
        bool Monospaced { get; }

        /// <summary>
        /// Sets the currently selected character with the passed character matrix.
        /// </summary>
        /// <param name="charMat">Character matrix to set.</param>
        /// <param name="mapCode">Map code, where to set the character.</param>
        void SetCharacter(bool[][] charMat, int mapCode);

        /// <summary>
        /// Gets the passed character as a bool matrix row by column.
        /// </summary>
        /// <param name="mapCode">Code of the character which to get.</param>
        /// <returns>Returns the character matrix at the passed map code entry.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Thrown when the passed map code entry is out of range.
        /// System.ArgumentOutOfRangeException
        /// </exception>
        bool[][] GetCharacter(int mapCode);

        /// <summary>
        /// Updates the current character ui component.
        /// </summary>
        void UpdateCharacterView();
    }
}
