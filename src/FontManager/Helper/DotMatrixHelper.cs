using FontManager.Controls.DotMatrixCtrl;

namespace FontManager.Helper
{
    /// <summary>
    /// Operations on the content of a dot matrix. Content arrays are indexed [column, row].
    /// </summary>
    internal static class DotMatrixHelper
    {
        /// <summary>
        /// Enables or disables every dot of column x.
        /// </summary>
        public static void EnableColumn(bool enable, DotMatrixModel matrix, int x)
        {
            for (int y = 0; y < (int)matrix.MatrixSize.Height; y++)
            {
                matrix[x, y].Enabled = enable;
            }
        }

        /// <summary>
        /// Returns a copy of the dots' states.
        /// </summary>
        public static bool[,] CopyContent(DotMatrixModel matrix)
        {
            bool[,] content = new bool[(int)matrix.MatrixSize.Width, (int)matrix.MatrixSize.Height];
            for (int x = 0; x < content.GetLength(0); x++)
            {
                for (int y = 0; y < content.GetLength(1); y++)
                {
                    content[x, y] = matrix[x, y].SwitchedOn;
                }
            }
            return content;
        }

        /// <summary>
        /// Switches every dot off.
        /// </summary>
        public static void ClearContent(DotMatrixModel matrix)
        {
            PasteContent(matrix, new bool[(int)matrix.MatrixSize.Width, (int)matrix.MatrixSize.Height]);
        }

        /// <summary>
        /// True if the content has the matrix's size.
        /// </summary>
        public static bool CheckMatrixContentSize(DotMatrixModel matrix, bool[,] content)
        {
            return (content.GetLength(0) == (int)matrix.MatrixSize.Width)
                && (content.GetLength(1) == (int)matrix.MatrixSize.Height);
        }

        /// <summary>
        /// Sets the dots' states from content of the matrix's size.
        /// </summary>
        public static void PasteContent(DotMatrixModel matrix, bool[,] content)
        {
            for (int x = 0; x < content.GetLength(0); x++)
            {
                for (int y = 0; y < content.GetLength(1); y++)
                {
                    matrix[x, y].SwitchedOn = content[x, y];
                }
            }
        }
    }
}
