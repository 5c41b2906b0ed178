/*
 * Wizard page for the spacing kind. It loads the Monospaced and Proportional flags from the shared
 * wizard data when it becomes visible, and UpdateWizardData writes them back. Nothing here checks
 * the pair, so as far as this code goes, both flags can be true or both false.
 */
using DispManager.WizardBase;
using FontManager.Dialogs.FontWizard.Data;

namespace FontManager.Dialogs.FontWizard
{
	/// <summary>
	/// Interaction logic for WizPageFontProportion.xaml
	/// </summary>
	public partial class WizPageFontProportion : WizPageBase
	{
		//--- Attributes ---//

		#region Attributes

		private readonly FontWizardData _wizardData;
		private readonly FontProportionData _data = new FontProportionData ();

		#endregion
		//--- Constructors ---//

		#region Constructors

		public WizPageFontProportion(FontWizardData wizardData)
		{
			InitializeComponent ();

			_wizardData = wizardData;
			DataContext = _data;

			NextEnabled = true;
			PrevEnabled = true;
		}

		#endregion
		//--- Methods ---//

		#region Public

		public override void DoBeforeShow()
		{
			base.DoBeforeShow ();
		}

		public override bool DoNext()
		{
			return base.DoNext ();
		}

		public override bool DoPrev()
		{
			return base.DoPrev ();
		}

		public override void UpdateWizardData()
		{
			// Both flags are copied as they are, without enforcing that exactly one is set.
			_wizardData.Monospaced = _data.Monospaced;
			_wizardData.Proportional = _data.Proportional;
		}

		#endregion
		#region Private

		private void WizPageBase_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (IsVisible)
			{
				_data.Monospaced = _wizardData.Monospaced;
				_data.Proportional = _wizardData.Proportional;
			}
		}

		#endregion
	}
}
