/*
 * Wizard-step data for the font's spacing kind, exposing Proportional and Monospaced as two bound
 * flags that notify on change.
 */
using DispManager.WizardBase;

namespace FontManager.Dialogs.FontWizard.Data
{
	internal class FontProportionData : DispManager.WizardBase.WizardDataBase
	{
		//--- Attributes ---//

		#region Attributes

		private bool _proportional;
		private bool _monospaced;

		#endregion
		//--- Properties ---//

		#region Properties

		public bool Proportional
		{
			get { return _proportional; }
			set
			{
				// The two flags are independent, and nothing in this class clears one when the
				// other is set.
				if (value == _proportional)
					return;
				_proportional = value;
				RaisePropertyChanged ("Proportional");
			}
		}

		public bool Monospaced
		{
			get { return _monospaced; }
			set
			{
				if (value == _monospaced)
					return;
				_monospaced = value;
				RaisePropertyChanged ("Monospaced");
			}
		}

		#endregion
		//--- Constructors ---//

		#region Constructors

		public FontProportionData()
		{
		}

		#endregion

	}
}
