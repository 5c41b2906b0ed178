/*
 * Supplies the initial FontWizardData for a font wizard through InitData.
 */
using FontManager.Dialogs.FontWizard.Data;

namespace FontManager.Dialogs.Interfaces
{
    public interface IFontWizardInit
    {
        FontWizardData InitData();
    }
}
