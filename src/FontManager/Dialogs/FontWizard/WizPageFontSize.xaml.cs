/*
 * Wizard page for choosing cell sizes. Each time the page becomes visible, it loads all six size
 * flags from the shared wizard data into its bound FontSizeData, and UpdateWizardData writes all
 * six back. There is no validation, and navigation is left to the base class.
 */
using DispManager.WizardBase;
using FontManager.Dialogs.FontWizard.Data;

namespace FontManager.Dialogs.FontWizard
{
	/// <summary>
	/// Interaction logic for WizPageFontSize.xaml
	/// </summary>
	public partial class WizPageFontSize : WizPageBase
	{
		//--- Attributes ---//

		#region Attributes

		private readonly FontWizardData _wizardData;
		private readonly FontSizeData _data = new FontSizeData ();

		#endregion
		//--- Constructors ---//

		#region Constructors

		public WizPageFontSize(FontWizardData wizardData)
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
			// Every flag is copied unconditionally, so clearing a box here also clears it in the
			// result.
			_wizardData.Size5x7 = _data.Size5x7;
			_wizardData.Size10x7 = _data.Size10x7;
			_wizardData.Size5x8 = _data.Size5x8;
			_wizardData.Size8x16 = _data.Size8x16;
			_wizardData.Size10x16 = _data.Size10x16;
			_wizardData.Size16x16 = _data.Size16x16;
		}

		#endregion
		#region Private

		private void WizPageBase_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (IsVisible)
			{
				// This runs only when the page turns visible, so edits stay in _data until
				// UpdateWizardData is called.
				_data.Size5x7 = _wizardData.Size5x7;
				_data.Size10x7 = _wizardData.Size10x7;
				_data.Size5x8 = _wizardData.Size5x8;
				_data.Size8x16 = _wizardData.Size8x16;
				_data.Size10x16 = _wizardData.Size10x16;
				_data.Size16x16 = _wizardData.Size16x16;
			}
		}

		#endregion
	}
}
