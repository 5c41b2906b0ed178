/*
 * Tests AcalaGenerator through GetCharGenerator, whose delegate maps a character code to a glyph:
 * an outer array of rows, each an array of column dots. Rows turns glyphs into strings of X and
 * '.' so they can be compared. The tests cover the letter A at two widths, the two character
 * heights of a 16-row set, sizes that have no generator, the trimming of a proportional glyph, and
 * whole wizard sets that are filled, checked against their borders, stored and reloaded.
 */
using System;
using System.IO;
using System.Linq;
using FontManager.Components.SXCharSet;
using Pelmeto.SXTools.Fonts;
using Xunit;

namespace FontManager.Tests
{
    /// <summary>
    /// Drives AcalaGenerator as EditSXCharSetCmdHandler.SetNormCharacter does: the generator is
    /// chosen by the set's XPixel, YPixel and the asked character height (-1 when not asked).
    /// </summary>
    public class AcalaGeneratorTests
    {
        // CharSet5x7 row 0x41 is 0x3E, 0x09, 0x09, 0x3E, 0x00, 0x00, bit 0 the top row.
        private static readonly string[] A5x7 = { ".XX...", "X..X..", "X..X..", "XXXX..", "X..X..", "X..X..", "......" };

        [Fact]
        public void Set6x7DrawsTheTableGlyph()
        {
            // Each table byte is one column: 0x3E sets bits 1 to 5, so column 0 has X in rows 1 to
            // 5. The last two bytes, both zero, leave columns 4 and 5 blank.
            Assert.Equal(A5x7, Rows(AcalaGenerator.GetCharGenerator(6, 7, -1)(0x41)));
        }

        [Fact]
        public void Set12x7RepeatsEachColumnOfThe5x7Glyph()
        {
            // Every character is doubled, e.g. ".XX..." becomes "..XXXX......", which is 12
            // columns.
            string[] doubled = A5x7.Select(r => string.Concat(r.Select(c => new string(c, 2)))).ToArray();

            Assert.Equal(doubled, Rows(AcalaGenerator.GetCharGenerator(12, 7, -1)(0x41)));
        }

        [Fact]
        public void CharacterHeight14And16GiveDifferent16RowGlyphs()
        {
            CharsetHeader size = SXCharacterSetGenerator.AcalaCharset10x16().Header;  // 12x16
            bool[][] a14 = AcalaGenerator.GetCharGenerator(size.xPixel, size.yPixel, 14)(0x41);
            bool[][] a16 = AcalaGenerator.GetCharGenerator(size.xPixel, size.yPixel, 16)(0x41);

            // Both heights must fill 16 rows of 12 dots and yet draw different shapes.
            Assert.Equal(16, a14.Length);
            Assert.Equal(16, a16.Length);
            Assert.All(a14.Concat(a16), row => Assert.Equal(12, row.Length));
            // Requires at least one dot, so that two blank glyphs cannot pass as merely unequal.
            Assert.Contains(true, a14.SelectMany(r => r));
            Assert.NotEqual(Rows(a14), Rows(a16));
        }

        [Theory]
        [InlineData(8, 7, -1)]   // width no 7-row generator has
        [InlineData(12, 16, -1)] // height dialog cancelled
        [InlineData(16, 16, 16)] // width no 16-row generator has
        [InlineData(6, 12, -1)]  // height no generator has
        public void SizeWithoutGeneratorThrows(int width, int height, int charHeight)
        {
            // GetCharGenerator throws as soon as it is asked, not when the delegate is later
            // called.
            Assert.Throws<InvalidOperationException>(() => AcalaGenerator.GetCharGenerator(width, height, charHeight));
        }

        [Fact]
        public void ProportionalGlyphLosesItsLeftBlankColumns()
        {
            // '!' is 0x00, 0x00, 0x2F: drawn in column 2 only.
            SXCharacterSet set = SXCharacterSetGenerator.AcalaCharset5x7(FontSpacing.Proprotional);
            // '!' is drawn only in column 2, so trimming drops the two blank columns to its left
            // and moves the dots to column 0. Its stored width becomes 1.
            set.SetCharacter(AcalaGenerator.RemoveLeftBlankColumnsFromChar(AcalaGenerator.GetCharGenerator(6, 7, -1)(0x21)), 0x21);

            Assert.Equal(new[] { "X.....", "X.....", "X.....", "X.....", "......", "X.....", "......" }, Rows(set.GetCharacter(0x21)));
            Assert.Equal(1, set.GetCharacterWidth(0x21));
        }

        [Theory]
        [InlineData(nameof(SXCharacterSetGenerator.AcalaCharset5x7), -1)]
        [InlineData(nameof(SXCharacterSetGenerator.AcalaCharset10x7), -1)]
        [InlineData(nameof(SXCharacterSetGenerator.AcalaCharset5x8), -1)]
        [InlineData(nameof(SXCharacterSetGenerator.AcalaCharset8x16), 14)]
        [InlineData(nameof(SXCharacterSetGenerator.AcalaCharset8x16), 16)]
        [InlineData(nameof(SXCharacterSetGenerator.AcalaCharset10x16), 14)]
        [InlineData(nameof(SXCharacterSetGenerator.AcalaCharset10x16), 16)]
        [InlineData(nameof(SXCharacterSetGenerator.AcalaCharset16x16), 14)]
        [InlineData(nameof(SXCharacterSetGenerator.AcalaCharset16x16), 16)]
        public void WholeWizardSetIsFilledInsideItsBordersAndStored(string size, int charHeight)
        {
            // Calls the named wizard factory through reflection, with mono spacing.
            SXCharacterSet set = (SXCharacterSet)typeof(SXCharacterSetGenerator).GetMethod(size).Invoke(null, new object[] { FontSpacing.Mono });
            // The asked height is -1 for the 7-row and 8-row sets and 14 or 16 for the 16-row
            // sets, as each case lists.
            AcalaGenerator.AcalaCharGenerator generator = AcalaGenerator.GetCharGenerator(set.Header.xPixel, set.Header.yPixel, charHeight);
            for (int code = set.StartMapping; code <= set.EndMapping; code++)
            {
                set.SetCharacter(generator(code), code);
            }

            for (int code = 0; code < 256; code++)
            {
                bool[][] glyph = set.GetCharacter(code);
                bool drawn = glyph.Any(r => r.Contains(true));
                // Since == binds before ||, a code below 0xA0 must be drawn exactly when it lies
                // in 0x21 to 0x7E. From 0xA0 up, the check holds either way.
                Assert.True(drawn == (code > 0x20 && code < 0x7F) || code >= 0xA0, "code " + code);
                // No row may have a dot in its first LeftBorder or last RightBorder columns.
                Assert.All(glyph, r => Assert.DoesNotContain(true, r.Take(set.LeftBorder).Concat(r.Skip(r.Length - set.RightBorder))));
            }

            // A unique temporary .sxf name. The finally block deletes the file even when an
            // assertion fails.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sxf");
            try
            {
                set.Store(file);
                SXCharacterSet loaded = new SXCharacterSet();
                loaded.Load(file);
                // After the round trip only character 0x41 is compared.
                Assert.Equal(set.GetCharacter(0x41), loaded.GetCharacter(0x41));
            }
            finally
            {
                File.Delete(file);
            }
        }

        private static string[] Rows(bool[][] glyph)
        {
            // One string per row, X for a dot that is set, so that xUnit compares the arrays row
            // by row.
            return glyph.Select(r => new string(r.Select(b => b ? 'X' : '.').ToArray())).ToArray();
        }
    }
}
