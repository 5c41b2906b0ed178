/*
 * Plain result object that the font wizard fills step by step and returns to the caller. It raises
 * no change notifications, so each page copies values into and out of it explicitly.
 */
namespace FontManager.Dialogs.FontWizard.Data
{
	public class FontWizardData
	{
		//--- Constructors ---//

		#region Constructors

		public FontWizardData()
		{
		}

		#endregion
		//--- Properties ---//
		#region Properties

		public string FontName { get; set; }

		public string FilePath { get; set; }

		public string FullFileName { get; set; }

		public string FileExtension { get; set; }

		public string FileFilter { get; set; }

		public bool Size5x7 { get; set; }
		public bool Size10x7 { get; set; }
		public bool Size5x8 { get; set; }
		public bool Size8x16 { get; set; }
		public bool Size10x16 { get; set; }
		public bool Size16x16 { get; set; }

		public bool Proportional { get; set; }
		public bool Monospaced { get; set; }

		#endregion
	}
}
