using System;
using System.IO;
using System.Linq;
using Pelmeto.SXTools.Fonts;
using Xunit;

namespace FontManager.Tests
{
    public class SXCharacterSetFileTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".sxf");

        public void Dispose()
        {
            File.Delete(_file);
        }

        [Fact]
        public void StoredFontLoadsBackWithHeaderPixelsWidthsAndCodePage()
        {
            SXCharacterSet font = new SXCharacterSet();
            font.Create(6, 7, 0x20, 0x22, FontSpacing.Proprotional);
            bool[][] glyph = font.CreateCharacterMatrix(7, 6);
            glyph[0][1] = true;
            glyph[6][3] = true;
            font.SetCharacter(glyph, 0x21);
            font.CodePage = 1252;
            font.Store(_file);

            SXCharacterSet loaded = new SXCharacterSet();
            loaded.Load(_file);

            Assert.Equal(font.Header, loaded.Header);
            Assert.Equal(FontHeight.Half, loaded.Height);
            Assert.Equal(font.GetCharacter(0x21), loaded.GetCharacter(0x21));
            Assert.Equal(font.CharacterWidthMap, loaded.CharacterWidthMap);
            Assert.Equal(1252, loaded.CodePage);
            Assert.Equal(_file, loaded.FontFile);
        }

        [Fact]
        public void TruncatedFileIsRefused()
        {
            SXCharacterSet font = new SXCharacterSet();
            font.Create(6, 7, 0, 9, FontSpacing.Mono);
            font.Store(_file);
            byte[] bytes = File.ReadAllBytes(_file);
            File.WriteAllBytes(_file, bytes.Take(bytes.Length / 2).ToArray());

            SXCharacterSet loaded = new SXCharacterSet();
            Assert.Throws<IOException>(() => loaded.Load(_file));
            Assert.Equal(string.Empty, loaded.FontFile);
        }
    }
}
