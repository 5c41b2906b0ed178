#region using

using FontManager.Controls.DotMatrixCtrl;

#endregion

namespace FontManager.Interfaces
{
    /// <summary>
    /// Operations required for the communication between main window and dot matrix control.
    /// </summary>
    internal interface IDotMatrixEdit
    {
        /// <summary>
        /// Gets the current matrix model.
        /// </summary>
        DotMatrixModel CurrentMatrix { get; }
    }
}
