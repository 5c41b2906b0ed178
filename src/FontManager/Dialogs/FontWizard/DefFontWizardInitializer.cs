using System;
using FontManager.Dialogs.FontWizard.Data;
using FontManager.Dialogs.Interfaces;
using FontManager.Helper;

namespace FontManager.Dialogs.FontWizard
{
	/// <summary>
	/// Start values of the font wizard: a font name in the user's documents folder, 5x7 and
	/// monospaced.
	/// </summary>
	internal class DefFontWizardInitializer : IFontWizardInit
	{
		public FontWizardData InitData()
		{
			FontWizardData data = new FontWizardData();
			data.FontName = "NewFont";
			data.FilePath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			data.FileExtension = "sxf";
			data.FileFilter = MyFiles.FontFilter;
			data.Size5x7 = true;
			data.Monospaced = true;
			return data;
		}
	}
}
