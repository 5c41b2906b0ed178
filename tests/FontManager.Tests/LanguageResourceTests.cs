using System.Collections;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using FontManager.Components.SXCharSet;
using Xunit;

namespace FontManager.Tests
{
    public class LanguageResourceTests
    {
        [Theory]
        [InlineData("AppRes")]
        [InlineData("ComCmdHandlerRes")]
        [InlineData("CommunicationHandlerRes")]
        [InlineData("CommunicationSettingsDlgRes")]
        [InlineData("DialogCommandsRes")]
        [InlineData("EditDotMatrixCmdHandlerRes")]
        [InlineData("EditSXCharSetCmdHandlerRes")]
        [InlineData("FontFileCmdHandlerRes")]
        [InlineData("FontManagerCmdToolTipRes")]
        [InlineData("MainWindowRes")]
        [InlineData("MainWndVMRes")]
        [InlineData("WizardViewRes")]
        [InlineData("FontManagerCommandsRes")]
        [InlineData("FontWizard.FontWizardDlgRes")]
        [InlineData("FontWizard.WizPageStoreRes")]
        public void EachLanguageHoldsEveryNeutralKeyWithItsFormatItems(string name)
        {
            // SXCharSetExporter lives in the FontManager assembly and loads without WPF.
            ResourceManager res = new ResourceManager(
                "FontManager.Resources.LanguageResources.Local." + name, typeof(SXCharSetExporter).Assembly);
            ResourceSet neutral = res.GetResourceSet(CultureInfo.InvariantCulture, true, false);
            Assert.NotEmpty(neutral.Cast<DictionaryEntry>());

            foreach (string lang in new[] { "de", "fr", "it" })
            {
                // No fallback: a missing satellite gives null here, not the neutral set.
                ResourceSet local = res.GetResourceSet(new CultureInfo(lang), true, false);
                Assert.True(local != null, lang + " satellite of " + name + " not found");
                foreach (DictionaryEntry entry in neutral)
                {
                    string value = local.GetString((string)entry.Key);
                    Assert.True(!string.IsNullOrEmpty(value), lang + ": " + name + " lacks " + entry.Key);
                    Assert.Equal(FormatItems((string)entry.Value), FormatItems(value));
                }
            }
        }

        private static string[] FormatItems(string text)
        {
            return Regex.Matches(text, @"\{\d+[^}]*\}").Cast<Match>().Select(m => m.Value).OrderBy(s => s).ToArray();
        }
    }
}
