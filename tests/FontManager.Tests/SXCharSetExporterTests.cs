using System;
using FontManager.Components.SXCharSet;
using Pelmeto.SXTools.Fonts;
using Xunit;

namespace FontManager.Tests
{
    public class SXCharSetExporterTests
    {
        private static readonly string[] NewLine = { Environment.NewLine };

        [Fact]
        public void HalfHeightSetStartingAt0x41GivesOneByteAColumnAndItsCodes()
        {
            SXCharacterSet set = new SXCharacterSet();
            set.Create(6, 7, 0x41, 0x42, FontSpacing.Mono);
            bool[][] a = set.CreateCharacterMatrix(7, 6);
            a[0][0] = true;  // column 0 bit 0
            a[6][5] = true;  // column 5 bit 6
            set.SetCharacter(a, 0x41);
            bool[][] b = set.CreateCharacterMatrix(7, 6);
            b[3][1] = true;  // column 1 bit 3
            b[0][2] = b[1][2] = true;  // column 2 bits 0 and 1
            set.SetCharacter(b, 0x42);
            SXCharSetExporter exporter = new SXCharSetExporter { CharacterSet = set };

            Assert.Equal(new[]
            {
                "static readonly byte[,] charset = new byte[2,6]",
                "{",
                "{ 0x01, 0x00, 0x00, 0x00, 0x00, 0x40 },  // 0x41",
                "{ 0x00, 0x08, 0x03, 0x00, 0x00, 0x00 }  // 0x42",
                "};",
                ""
            }, exporter.CSharpMultiDimArray.Split(NewLine, StringSplitOptions.None));
            Assert.Equal(new[]
            {
                "const unsigned char charset[2][6] = ",
                "{",
                "0x01, 0x00, 0x00, 0x00, 0x00, 0x40,  // 0x41",
                "0x00, 0x08, 0x03, 0x00, 0x00, 0x00   // 0x42",
                "};",
                ""
            }, exporter.CMultiDimArray.Split(NewLine, StringSplitOptions.None));
        }

        [Fact]
        public void FullHeightSetGivesTwoBytesAColumnHighByteFirst()
        {
            SXCharacterSet set = new SXCharacterSet();
            set.Create(2, 16, 0x30, 0x30, FontSpacing.Mono);
            bool[][] zero = set.CreateCharacterMatrix(16, 2);
            zero[0][0] = true;   // column 0 low byte 0x01
            zero[9][0] = true;   // column 0 high byte 0x02
            zero[15][1] = true;  // column 1 high byte 0x80
            set.SetCharacter(zero, 0x30);
            SXCharSetExporter exporter = new SXCharSetExporter { CharacterSet = set };

            Assert.Equal(new[]
            {
                "static readonly byte[,] charset = new byte[1,4]",
                "{",
                "{ 0x02, 0x01, 0x80, 0x00 }  // 0x30",
                "};",
                ""
            }, exporter.CSharpMultiDimArray.Split(NewLine, StringSplitOptions.None));
            Assert.Equal(new[]
            {
                "const unsigned char charset[1][4] = ",
                "{",
                "0x02, 0x01, 0x80, 0x00   // 0x30",
                "};",
                ""
            }, exporter.CMultiDimArray.Split(NewLine, StringSplitOptions.None));
        }
    }
}
