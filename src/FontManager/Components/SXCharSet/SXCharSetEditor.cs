/*
 * Edits a glyph matrix, indexed [row][column], by inverting it, shifting it by whole pixels,
 * rotating it or mirroring it. The invert and shift methods change the passed array in place and
 * return that same array. The rotate and flip methods fill a new matrix of the input's size from
 * AcalaGenerator.CreateCharacterMatrix and leave the input unchanged. In every method, cells that
 * land outside the matrix are dropped and cells left without a source become false.
 */
using System;

namespace FontManager.Components.SXCharSet
{
    class SXCharSetEditor
    {
        public SXCharSetEditor()
        { }


        /// <summary>
        /// Flips every cell in place; the caller's array itself is changed, not a copy.
        /// </summary>
        public bool[][] InvertChar(bool[][] charMat)
        {
            if (charMat == null) { throw new ArgumentNullException("charMat"); }

            for (int i = 0; i < charMat.Length; i++)
            {
                for (int j = 0; j < charMat[i].Length; j++)
                {
                    charMat[i][j] = !charMat[i][j];
                }
            }

            return charMat;
        }


        public bool[][] ShiftCharLeft(bool[][] charMat, int shift)
        {
            if (charMat == null) { throw new ArgumentNullException("charMat"); }
            if (shift < 0) { throw new ArgumentOutOfRangeException("shift <0"); }

            // Columns are walked left to right, so each cell reads from j+shift before that cell
            // is overwritten. Example: row [a,b,c,d] with shift 1 becomes [b,c,d,false]; shift 0
            // leaves it as it is, and a shift at least as large as the width clears it.
            for (int i = 0; i < charMat.Length; i++)
            {
                for (int j = 0; j < charMat[i].Length; j++)
                {
                    if ((j + shift) < charMat[i].Length)
                    {
                        charMat[i][j] = charMat[i][j + shift];
                    }
                    else
                    {
                        charMat[i][j] = false;
                    }
                }
            }
            return charMat;
        }

        public bool[][] ShiftCharRight(bool[][] charMat, int shift)
        {
            if (charMat == null) { throw new ArgumentNullException("charMat"); }
            if (shift < 0) { throw new ArgumentOutOfRangeException("shift <0"); }

            for (int i = 0; i < charMat.Length; i++)
            {
                // Walks right to left, the mirror of ShiftCharLeft, so the source j-shift has not
                // yet been changed when it is read.
                for (int j = charMat[i].Length - 1; j >= 0; j--)
                {
                    if ((j - shift) >= 0)
                    {
                        charMat[i][j] = charMat[i][j - shift];
                    }
                    else
                    {
                        charMat[i][j] = false;
                    }
                }
            }
            return charMat;
        }

        public bool[][] ShiftCharUp(bool[][] charMat, int shift)
        {
            if (charMat == null) { throw new ArgumentNullException("charMat"); }
            if (shift < 0) { throw new ArgumentOutOfRangeException("shift <0"); }

            // Rows are walked top to bottom, so row i+shift is read before it is overwritten, and
            // the bottom shift rows become false.
            for (int i = 0; i < charMat.Length; i++)
            {
                for (int j = 0; j < charMat[i].Length; j++)
                {
                    if ((i + shift) < charMat.Length)
                    {
                        charMat[i][j] = charMat[i + shift][j];
                    }
                    else
                    {
                        charMat[i][j] = false;
                    }
                }
            }
            return charMat;
        }

        public bool[][] ShiftCharDown(bool[][] charMat, int shift)
        {
            if (charMat == null) { throw new ArgumentNullException("charMat"); }
            if (shift < 0) { throw new ArgumentOutOfRangeException("shift <0"); }

            // Walking bottom-up keeps row i-shift intact until it has been copied down.
            for (int i = charMat.Length - 1; i >= 0; i--)
            {
                for (int j = 0; j < charMat[i].Length; j++)
                {
                    if ((i - shift) >= 0)
                    {
                        charMat[i][j] = charMat[i - shift][j];
                    }
                    else
                    {
                        charMat[i][j] = false;
                    }
                }
            }
            return charMat;
        }

        public bool[][] RotateCharEx(bool[][] charMat, double angle)
        {
            if (charMat == null) { throw new ArgumentNullException("charMat"); }

            // The result keeps the input's row count and width, so turning a non-square matrix by
            // 90 degrees can push pixels outside, and those are dropped.
            bool[][] rotCharMat = AcalaGenerator.CreateCharacterMatrix(charMat.Length, charMat[0].Length);
            double phi = angle * Math.PI / 180;
            int x;
            int y;

            for (int i = 0; i < charMat.Length; i++)
            {
                for (int j = 0; j < charMat[i].Length; j++)
                {
                    // Rotates the cell (column j, row i) about cell (0,0); the offsets below move
                    // the result back into the matrix, but only for quarter and half turns.
                    x = (int)Math.Round(j * Math.Cos(phi) - i * Math.Sin(phi));
                    y = (int)Math.Round(j * Math.Sin(phi) + i * Math.Cos(phi));
                    // This is an exact double comparison, so only these literal angles get an
                    // offset; any other angle is rotated about (0,0) without a shift.
                    if ((angle == 90) || (angle == -270))
                    {
                        // At 90 degrees the rotation gives x = -i and y = j, and adding width-1
                        // makes x = width-1-i. Example: with 7 rows and 6 columns, (7-6)/2 is 0 by
                        // integer division, so the cell at row 2, column 4 goes to x 3, y 4.
                        x = x + (charMat[i].Length - 1) + (charMat.Length - charMat[i].Length) / 2;
                        y = y + (charMat.Length - charMat[i].Length) / 2;
                    }
                    else if ((angle == -90) || (angle == 270))
                    {
                        x = x - (charMat.Length - charMat[i].Length) / 2;
                        y = y + (charMat[i].Length - 1) + (charMat.Length - charMat[i].Length) / 2;
                    }
                    else if ((angle == 180) || (angle == -180))
                    {
                        // At 180 degrees x = -j and y = -i, so these offsets give width-1-j and
                        // height-1-i, reversing both axes without losing a pixel.
                        x = x + charMat[i].Length - 1;
                        y = y + charMat.Length - 1;
                    }

                    if ((x < charMat[i].Length) && (x >= 0) && (y < charMat.Length) && (y >= 0))
                    {
                        rotCharMat[y][x] = charMat[i][j];
                    }
                }
            }
            return rotCharMat;
        }

        public bool[][] RotateChar(bool[][] charMat, double angle)
        {
            if (charMat == null) { throw new ArgumentNullException("charMat"); }

            bool[][] rotCharMat = AcalaGenerator.CreateCharacterMatrix(charMat.Length, charMat[0].Length);
            double phi = angle * Math.PI / 180;
            int x;
            int y;

            for (int i = 0; i < charMat.Length; i++)
            {
                for (int j = 0; j < charMat[i].Length; j++)
                {
                    // Same rotation about cell (0,0) as RotateCharEx but without any offsets; at
                    // 90 degrees x = -i, so only cells of row 0 stay inside the matrix.
                    x = (int)Math.Round(j * Math.Cos(phi) - i * Math.Sin(phi));
                    y = (int)Math.Round(j * Math.Sin(phi) + i * Math.Cos(phi));

                    if ((x < charMat[i].Length) && (x >= 0) && (y < charMat.Length) && (y >= 0))
                    {
                        rotCharMat[y][x] = charMat[i][j];
                    }
                }
            }
            return rotCharMat;
        }


        public bool[][] FlipChar(bool[][] charMat, double angle)
        {
            if (charMat == null) { throw new ArgumentNullException("charMat"); }

            bool[][] flipCharMat = AcalaGenerator.CreateCharacterMatrix(charMat.Length, charMat[0].Length);
            double phi = angle * Math.PI / 180;
            int x;
            int y;

            for (int i = 0; i < charMat.Length; i++)
            {
                for (int j = 0; j < charMat[i].Length; j++)
                {
                    // Reflects across a line through cell (0,0) at the given angle, using the
                    // doubled angle in the standard reflection matrix.
                    x = (int)Math.Round(j * Math.Cos(2 * phi) + i * Math.Sin(2 * phi));
                    y = (int)Math.Round(j * Math.Sin(2 * phi) - i * Math.Cos(2 * phi));
                    // At 0 degrees y = -i, so adding height-1 reverses the row order and turns the
                    // glyph upside down. At 90 degrees x = -j, so adding width-1 reverses each
                    // row, a left-right mirror. Other angles get no offset.
                    if (angle == 0)
                    {
                        y = y + charMat.Length - 1;
                    }
                    else if (angle == 90)
                    {
                        x = x + charMat[i].Length - 1;
                    }

                    if ((x < charMat[i].Length) && (x >= 0) && (y < charMat.Length) && (y >= 0))
                    {
                        flipCharMat[y][x] = charMat[i][j];
                    }
                }
            }

            return flipCharMat;
        }

    }
}
