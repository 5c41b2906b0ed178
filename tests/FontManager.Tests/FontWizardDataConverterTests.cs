using FontManager.Dialogs.FontWizard;
using FontManager.Dialogs.FontWizard.Data;
using Pelmeto.SXTools.Fonts;
using Xunit;

namespace FontManager.Tests
{
    public class FontWizardDataConverterTests
    {
        [Theory]
        [InlineData(nameof(FontWizardData.Size5x7), 6, 7)]
        [InlineData(nameof(FontWizardData.Size10x7), 12, 7)]
        [InlineData(nameof(FontWizardData.Size5x8), 6, 8)]
        [InlineData(nameof(FontWizardData.Size8x16), 10, 16)]
        [InlineData(nameof(FontWizardData.Size10x16), 12, 16)]
        [InlineData(nameof(FontWizardData.Size16x16), 20, 16)]
        public void ChosenSizeGivesItsMatrix(string sizeFlag, int xPixel, int yPixel)
        {
            FontWizardData data = new FontWizardData { Monospaced = true };
            typeof(FontWizardData).GetProperty(sizeFlag).SetValue(data, true);

            SXCharacterSet set = new FontWizardDataConverter().ToSXCharacterSet(data);

            Assert.Equal(xPixel, set.Header.xPixel);
            Assert.Equal(yPixel, set.Header.yPixel);
            Assert.Equal(256, set.CharacterCount);
            Assert.Equal(FontSpacing.Mono, set.Spacing);
        }

        [Fact]
        public void ProportionalGivesProportionalSpacing()
        {
            FontWizardData data = new FontWizardData { Size5x7 = true, Proportional = true };

            SXCharacterSet set = new FontWizardDataConverter().ToSXCharacterSet(data);

            Assert.Equal(FontSpacing.Proprotional, set.Spacing);
        }
    }
}
