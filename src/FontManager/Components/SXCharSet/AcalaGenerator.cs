/*
 * Builds glyph pixel matrices, indexed as matrix[row][column] with true for a set pixel, from the
 * byte tables in AcalaCharSet, where each table row holds one character's column bytes. Each
 * GetAcala method checks mapCode against its table and unpacks every column byte, or byte pair,
 * into a vertical run of pixels. The Ext variants then double every column. GetCharGenerator
 * chooses one of these methods from a matrix width, matrix height and character height and returns
 * it as an AcalaCharGenerator delegate, so a caller can fill a whole set with one call per code.
 * RemoveLeftBlankColumnsFromChar post-processes a finished matrix to align it left.
 */
using Pelmeto.SXTools;
using System;

namespace FontManager.Components.SXCharSet
{
    /// <summary>
    /// Erzeugung von Zeichensätzen
    /// </summary>
    internal static class AcalaGenerator
    {

        /// <summary>
        /// Methode erstellt eine Instanz der Datenstruktur zur Aufnahme eines Zeichens.
        /// </summary>
        /// <param name="y">Höhe des Zeichens in Pixel</param>
        /// <param name="x">Breite des Zeichens in Pixel</param>
        /// <returns>Instanz der Datenstruktur</returns>
        public static bool[][] CreateCharacterMatrix(int y, int x)
        {
            // Each row is allocated separately with length x; other methods read the width from
            // row 0 and rely on all rows being equal.
            bool[][] b = new bool[y][];
            for (int i = 0; i < y; i++)
            {
                b[i] = new bool[x];
            }
            return b;
        }

        /// <summary>
        /// Signature shared by every GetAcala method, so that GetCharGenerator can hand one back as
        /// a value.
        /// </summary>
        public delegate bool[][] AcalaCharGenerator(int mapCode);


        public static bool[][] GetAcala7Char(int mapCode)
        {
            // The bound is the table's first dimension, the number of characters, so any code
            // outside it throws before the table is indexed.
            if ((mapCode < 0) || (mapCode >= AcalaCharSet.CharSet5x7.GetLength(0))) { throw new ArgumentOutOfRangeException("mapCode"); }
            bool[][] charMat = CreateCharacterMatrix(7, 6);
            BitArray BA = new BitArray(8);
            // Each of the 6 table bytes for this code is one column; index i of that byte, as the
            // BitArray numbers it, becomes row i, and only indices 0 to 6 are used.
            for (int j = 0; j < 6; j++)
            {
                BA.ByteArray = new byte[] { AcalaCharSet.CharSet5x7[mapCode, j] };
                for (int i = 0; i < 7; i++)
                {
                    charMat[i][j] = BA[i];
                }
            }
            return charMat;
        }

        public static bool[][] GetAcala8Char(int mapCode)
        {
            if ((mapCode < 0) || (mapCode >= AcalaCharSet.CharSet5x7.GetLength(0))) { throw new ArgumentOutOfRangeException("mapCode"); }
            bool[][] charMat = CreateCharacterMatrix(8, 6);
            BitArray BA = new BitArray(8);
            // Reads the same 5x7 table as GetAcala7Char but keeps 8 rows, so index 7 of each
            // column byte also reaches the matrix.
            for (int j = 0; j < 6; j++)
            {
                BA.ByteArray = new byte[] { AcalaCharSet.CharSet5x7[mapCode, j] };
                for (int i = 0; i < 8; i++)
                {
                    charMat[i][j] = BA[i];
                }
            }
            return charMat;
        }


        public static bool[][] GetAcala14CChar(int mapCode)
        {
            if ((mapCode < 0) || (mapCode >= AcalaCharSet.CharSet8x14.GetLength(0))) { throw new ArgumentOutOfRangeException("mapCode"); }
            // GetCharBytes copies the whole table row, so the matrix width is half the table's
            // column count, and the height is always 16 whichever table is used.
            return GenerateFullHeightChar(GetCharBytes(AcalaCharSet.CharSet8x14, mapCode));
        }

        public static bool[][] GetAcala16CChar(int mapCode)
        {
            if ((mapCode < 0) || (mapCode >= AcalaCharSet.CharSet8x16.GetLength(0))) { throw new ArgumentOutOfRangeException("mapCode"); }
            return GenerateFullHeightChar(GetCharBytes(AcalaCharSet.CharSet8x16, mapCode));
        }

        public static bool[][] GetAcala14Char(int mapCode)
        {
            if ((mapCode < 0) || (mapCode >= AcalaCharSet.CharSet10x14.GetLength(0))) { throw new ArgumentOutOfRangeException("mapCode"); }
            return GenerateFullHeightChar(GetCharBytes(AcalaCharSet.CharSet10x14, mapCode));
        }

        public static bool[][] GetAcala16Char(int mapCode)
        {
            if ((mapCode < 0) || (mapCode >= AcalaCharSet.CharSet10x16.GetLength(0))) { throw new ArgumentOutOfRangeException("mapCode"); }
            return GenerateFullHeightChar(GetCharBytes(AcalaCharSet.CharSet10x16, mapCode));
        }

        public static bool[][] GetAcala14ExtChar(int mapCode)
        {
            // Validation happens in GetAcala14CChar; the result keeps its 16 rows and has twice
            // its columns.
            return GenerateExtendedChar(GetAcala14CChar(mapCode));
        }

        public static bool[][] GetAcala16ExtChar(int mapCode)
        {
            return GenerateExtendedChar(GetAcala16CChar(mapCode));
        }

        public static bool[][] GetAcala7ExtChar(int mapCode)
        {
            // Example: the 7-row, 6-column matrix of GetAcala7Char becomes 7 by 12, the width 12
            // that GetCharGenerator pairs with this method.
            return GenerateExtendedChar(GetAcala7Char(mapCode));
        }

        public static bool[][] RemoveLeftBlankColumnsFromChar(bool[][] charMat)
        {
            if (charMat == null) { throw new ArgumentNullException("charMat"); }
            bool[][] charMat2 = CreateCharacterMatrix(charMat.Length, charMat[0].Length);
            // Starts at the full width, so a matrix with no set pixel keeps this value, the copy
            // below moves zero cells, and the result is all blank.
            int leftBlankColumns = charMat[0].Length;
            // Only the first set pixel of each row matters, and the smallest such column over all
            // rows is the shift. Example: first pixels at columns 3, 1 and 2 give a shift of 1.
            for (int i = 0; i < charMat.Length; i++)
            {
                for (int j = 0; j < charMat[i].Length; j++)
                {
                    if (charMat[i][j])
                    {
                        leftBlankColumns = (j < leftBlankColumns) ? j : leftBlankColumns;
                        break;
                    }
                }
                // A row that starts at column 0 means nothing can be removed, so the remaining
                // rows are skipped.
                if (leftBlankColumns == 0)
                {
                    break;
                }
            }
            // Each row is copied shifted left into a fresh matrix of the same size, and the freed
            // cells on the right stay false. The input must be non-empty with every row as long as
            // row 0, because the result's rows are sized from row 0.
            for (int i = 0; i < charMat.Length; i++)
            {
                Array.Copy(charMat[i], leftBlankColumns, charMat2[i], 0, charMat[i].Length - leftBlankColumns);
            }
            return charMat2;
        }


        public static AcalaCharGenerator GetCharGenerator(int charMatWidth, int charMatHeight, int charHeight)
        {
            AcalaCharGenerator charGenerator = null;
            // Only the combinations below are accepted. charHeight matters only for height 16,
            // where it selects the 14-row or 16-row table, and height 8 accepts any width.
            if (charMatHeight == 7)
            {
                if (charMatWidth == 6)
                {
                    charGenerator = GetAcala7Char;
                }
                else if (charMatWidth == 12)
                {
                    charGenerator = GetAcala7ExtChar;
                }
            }
            else if (charMatHeight == 16)
            {
                // Width 10 uses the 8x14 and 8x16 tables directly, width 12 uses the 10x14 and
                // 10x16 tables, and width 20 uses the double-width variants of the width-10
                // methods.
                if (charMatWidth == 10)
                {
                    if (charHeight == 14)
                    {
                        charGenerator = GetAcala14CChar;
                    }
                    else if (charHeight == 16)
                    {
                        charGenerator = GetAcala16CChar;
                    }
                }
                else if (charMatWidth == 12)
                {
                    if (charHeight == 14)
                    {
                        charGenerator = GetAcala14Char;
                    }
                    else if (charHeight == 16)
                    {
                        charGenerator = GetAcala16Char;
                    }
                }
                else if (charMatWidth == 20)
                {
                    if (charHeight == 14)
                    {
                        charGenerator = GetAcala14ExtChar;
                    }
                    else if (charHeight == 16)
                    {
                        charGenerator = GetAcala16ExtChar;
                    }
                }
            }
            else if (charMatHeight == 8)
            {
                charGenerator = GetAcala8Char;
            }

            // Any combination not listed above ends here. Example: height 16 and width 12 with
            // charHeight 15.
            if (charGenerator == null)
            {
                throw new InvalidOperationException("No Acala Character Generator Method available");
            }

            return charGenerator;
        }

        #region Helper Methods

        /// <summary>
        /// Methode liest die Bytes eines Zeichens aus dem Zeichensatz.
        /// </summary>
        private static byte[] GetCharBytes(byte[,] charSetBytes, int mapCode)
        {
            // The second dimension is the number of bytes per character; the caller has already
            // checked mapCode against the first.
            int numOfArgs = charSetBytes.GetLength(1);
            byte[] args = new byte[numOfArgs];
            for (int i = 0; i < numOfArgs; i++)
            {
                args[i] = charSetBytes[mapCode, i];
            }
            return args;
        }

        /// <summary>
        /// Methode erzeugt ein Zeichens doppelter Höhe (wird von der Methode GetAcalaXYChar benötigt).
        /// </summary>
        private static bool[][] GenerateFullHeightChar(byte[] charBytes)
        {
            // Every column takes two bytes, so an odd count cannot form whole columns.
            if ((charBytes.Length % 2) != 0)
            {
                throw new InvalidOperationException("Invalid charBytes.Length");
            }
            int num_of_done_bytes = charBytes.Length / 2;
            int charMatHeight = 16;
            bool[][] charMat = CreateCharacterMatrix(charMatHeight, num_of_done_bytes);
            BitArray BA = new BitArray(16);
            int byteAdr = 0;
            for (int x = 0; x < num_of_done_bytes; x++)
            {
                // The pair is loaded in reverse order, second byte first; SXCharSetExporter
                // mirrors this by writing GetByte(1) before GetByte(0). Example: 20 bytes give 10
                // columns, with bytes 0 and 1 forming column 0.
                BA.ByteArray = new byte[] { charBytes[byteAdr + 1], charBytes[byteAdr] };
                byteAdr += 2;
                // Fills all 16 rows of column x from the 16 indices of the BitArray.
                for (int y = 0; y < charMatHeight; y++)
                {
                    charMat[y][x] = BA[y];
                }
            }
            return charMat;
        }

        /// <summary>
        /// Methode erzeugt ein Zeichen doppelter Breite (wird von der Methode GetAcalaXYExtChar benötigt).
        /// </summary>
        private static bool[][] GenerateExtendedChar(bool[][] charMat)
        {
            if (charMat == null) { throw new ArgumentNullException("charMat"); }
            // Width comes from row 0 and height from the row count, so the matrix must be
            // non-empty with rows of equal length.
            int extCharWidth = charMat[0].Length;
            int extCharHeight = charMat.Length;
            bool[][] extCharMat = CreateCharacterMatrix(extCharHeight, extCharWidth * 2);
            int maxJ = 0;
            // Column j is written to columns 2j and 2j+1, with maxJ tracking 2j, and the rows stay
            // unchanged. Example: a pixel in column 3 ends up in columns 6 and 7.
            for (int j = 0; j < extCharWidth; j++)
            {
                for (int i = 0; i < extCharHeight; i++)
                {
                    extCharMat[i][maxJ] = charMat[i][j];
                    extCharMat[i][maxJ + 1] = charMat[i][j];
                }
                maxJ = maxJ + 2;
            }
            return extCharMat;
        }

        #endregion
    }

}
