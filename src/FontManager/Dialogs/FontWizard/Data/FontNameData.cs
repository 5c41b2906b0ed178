/*
 * Wizard-step data holding the entered font name; FontName notifies bindings only when the value
 * actually differs.
 */
using DispManager.WizardBase;

namespace FontManager.Dialogs.FontWizard.Data
{
	internal class FontNameData : WizardDataBase
	{
		#region Attributes

		private string _fontName;

		#endregion
		//--- Properties ---//

		#region Properties

		public string FontName
		{
			get { return _fontName; }
			set
			{
				if (value == _fontName)
					return;
				_fontName = value;
				RaisePropertyChanged ("FontName");
			}
		}

		#endregion
		//--- Constructors ---//

		#region Constructors

		public FontNameData()
		{
		}

		#endregion

	}
}
