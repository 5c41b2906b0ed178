using System.Linq;
using FontManager.Components.SXCharSet;
using Xunit;

namespace FontManager.Tests
{
    public class SXCharSetEditorTests
    {
        // 5 rows, 3 columns. The rotations turn the centred 3x3 square (rows 1-3) and lose rows
        // 0 and 4; 180 degrees and the flips keep the whole frame.
        private static readonly string[] Glyph = { "X..", "X..", "X.X", "XX.", "..X" };

        [Theory]
        [InlineData("Invert", 0, ".XX", ".XX", ".X.", "..X", "XX.")]
        [InlineData("Left", 1, "...", "...", ".X.", "X..", ".X.")]
        [InlineData("Right", 1, ".X.", ".X.", ".X.", ".XX", "...")]
        [InlineData("Up", 1, "X..", "X.X", "XX.", "..X", "...")]
        [InlineData("Down", 1, "...", "X..", "X..", "X.X", "XX.")]
        [InlineData("Rotate", 90, "...", "XXX", "X..", ".X.", "...")]
        [InlineData("Rotate", -90, "...", ".X.", "..X", "XXX", "...")]
        [InlineData("Rotate", 180, "X..", ".XX", "X.X", "..X", "..X")]
        [InlineData("Flip", 0, "..X", "XX.", "X.X", "X..", "X..")]
        [InlineData("Flip", 90, "..X", "..X", "X.X", ".XX", "X..")]
        public void EditGivesTheExpectedGlyph(string edit, int arg, params string[] expected)
        {
            SXCharSetEditor editor = new SXCharSetEditor();
            bool[][] glyph = Glyph.Select(r => r.Select(c => c == 'X').ToArray()).ToArray();

            bool[][] result = edit switch
            {
                "Invert" => editor.InvertChar(glyph),
                "Left" => editor.ShiftCharLeft(glyph, arg),
                "Right" => editor.ShiftCharRight(glyph, arg),
                "Up" => editor.ShiftCharUp(glyph, arg),
                "Down" => editor.ShiftCharDown(glyph, arg),
                "Rotate" => editor.RotateCharEx(glyph, arg),
                _ => editor.FlipChar(glyph, arg)
            };

            Assert.Equal(expected, result.Select(r => new string(r.Select(b => b ? 'X' : '.').ToArray())));
        }
    }
}
