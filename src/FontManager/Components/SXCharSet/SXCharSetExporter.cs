/*
 * Writes the glyphs of an SXCharacterSet as source text for a byte table, one line per character
 * starting at StartMapping, either as a C# two-dimensional array or as a C array. Both formats use
 * CharMatrixToByteArray, which packs each pixel column into one byte, or into two for matrices
 * taller than 8 rows. Each line ends with a comment giving the character's code in hex.
 * CharacterSet must be set before either string property is read, and the text is rebuilt on every
 * read.
 */
using Pelmeto.SXTools;
using Pelmeto.SXTools.Fonts;
using System;
using System.Collections.Generic;
using System.Text;

namespace FontManager.Components.SXCharSet
{
    public class SXCharSetExporter
    {
        public SXCharSetExporter() { }

        public SXCharacterSet CharacterSet { get; set; }

        public string CSharpMultiDimArray { get { return ToCSharpMultiDimArray(); } }

        public string CMultiDimArray { get { return ToCMultiDimArray(); } }

        #region Helper Methods

        private string ToCSharpMultiDimArray()
        {
            if (CharacterSet == null)
            {
                throw new ArgumentNullException("CharacterSet");
            }

            StringBuilder sb = new StringBuilder();
            // Bytes per column in the declared size: 1 for a half-height set and 2 otherwise. This
            // must agree with the matrix heights, because CharMatrixToByteArray decides the real
            // count from the height. Example: 12 columns at 2 bytes declare 24.
            int fontHeight = CharacterSet.Height == FontHeight.Half ? 1 : 2;
            // The column count is taken from row 0 of the first glyph (code StartMapping), so every
            // glyph must have the same width. An empty set throws here.
            sb.Append(string.Format("static readonly byte[,] charset = new byte[{0},{1}]", CharacterSet.CharacterCount, CharacterSet.GetCharacter(CharacterSet.StartMapping)[0].Length * fontHeight));
            sb.AppendLine();
            sb.AppendLine("{");
            for (int i = 0; i < CharacterSet.CharacterCount; i++)
            {
                // Each glyph gets its own braces, as a C# rectangular array requires, and the
                // comma after the closing brace is left off for the last glyph.
                sb.Append("{ ");
                byte[] b = CharMatrixToByteArray(CharacterSet.GetCharacter(CharacterSet.StartMapping + i));

                for (int j = 0; j < b.Length; j++)
                {
                    sb.Append(string.Format("0x{0:X2}", b[j]));
                    if (j < (b.Length - 1))
                    {
                        sb.Append(", ");
                    }
                    else
                    {
                        sb.Append(" ");
                    }
                }
                sb.Append("}");
                if (i < (CharacterSet.CharacterCount - 1))
                {
                    sb.Append(",");
                }

                sb.Append(string.Format("  // 0x{0:X2}", CharacterSet.StartMapping + i));
                sb.AppendLine();
            }
            sb.AppendLine("};");

            return sb.ToString();
        }

        private string ToCMultiDimArray()
        {
            if (CharacterSet == null)
            {
                throw new ArgumentNullException("CharacterSet");
            }

            StringBuilder sb = new StringBuilder();
            int fontHeight = CharacterSet.Height == FontHeight.Half ? 1 : 2;
            sb.Append(string.Format("const unsigned char charset[{0}][{1}] = ", CharacterSet.CharacterCount, CharacterSet.GetCharacter(CharacterSet.StartMapping)[0].Length * fontHeight));
            sb.AppendLine();
            sb.AppendLine("{");
            for (int i = 0; i < CharacterSet.CharacterCount; i++)
            {
                // Unlike the C# form, each glyph's bytes are written flat, without inner braces,
                // inside the single outer pair.
                byte[] b = CharMatrixToByteArray(CharacterSet.GetCharacter(CharacterSet.StartMapping + i));
                for (int j = 0; j < b.Length; j++)
                {
                    sb.Append(string.Format("0x{0:X2}", b[j]));
                    if (j < (b.Length - 1))
                    {
                        sb.Append(", ");
                    }
                }
                if (i < (CharacterSet.CharacterCount - 1))
                {
                    sb.Append(",");
                }
                else
                {
                    sb.Append(" ");
                }

                sb.Append(string.Format("  // 0x{0:X2}", CharacterSet.StartMapping + i));
                sb.AppendLine();
            }
            sb.AppendLine("};");

            return sb.ToString();
        }

        private byte[] CharMatrixToByteArray(bool[][] characterMatrix)
        {
            // A null matrix is rejected here with ArgumentOutOfRangeException rather than
            // ArgumentNullException.
            if (characterMatrix == null) { throw new ArgumentOutOfRangeException("characterMatrix"); }
            List<byte> arguments = new List<byte>();
            int charMatrixHeight = 0;
            // Up to 8 rows pack into one byte per column and 9 to 16 rows into two; taller
            // matrices throw.
            if (characterMatrix.Length <= 8)
            {
                charMatrixHeight = 8;
            }
            else if (characterMatrix.Length <= 16)
            {
                charMatrixHeight = 16;
            }
            else
            {
                throw new ArgumentException("invalid character matrix");
            }
            BitArray BA = new BitArray(charMatrixHeight);
            for (int i = 0; i < characterMatrix[0].Length; i++)
            {
                // Cleared for each column so that bits of the previous column do not carry over;
                // only set pixels are written, at the index of their row. The column count comes
                // from row 0.
                BA.Clear();
                for (int j = 0; j < characterMatrix.Length; j++)
                {
                    if (characterMatrix[j][i])
                    {
                        BA[j] = true;
                    }
                }
                if (charMatrixHeight == 8)
                {
                    arguments.Add(BA.GetByte(0));
                }
                else if (charMatrixHeight == 16)
                {
                    // Byte 1 is written before byte 0, matching the reversed pair that
                    // AcalaGenerator.GenerateFullHeightChar loads, so exported bytes read back to
                    // the same pixels.
                    arguments.Add(BA.GetByte(1));
                    arguments.Add(BA.GetByte(0));
                }
            }
            return arguments.ToArray();
        }
        #endregion
    }
}
