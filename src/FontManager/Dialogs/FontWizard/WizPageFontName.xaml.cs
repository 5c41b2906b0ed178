/*
 * First wizard page, where the font name is entered. Each time the page becomes visible, the
 * shared name is copied into the page's own data. UpdateWizardData copies it back only while the
 * name text box has no validation error, so an invalid name never reaches the shared result, and
 * DoNext blocks moving on under the same check.
 */
using System.Windows;
using System.Windows.Controls;
using DispManager.WizardBase;
using FontManager.Dialogs.FontWizard.Data;

namespace FontManager.Dialogs.FontWizard
{
	/// <summary>
	/// Interaction logic for WizPageFontName.xaml
	/// </summary>
	public partial class WizPageFontName : WizPageBase
	{
		//--- Attributes ---//

		#region Attributes

		private readonly FontWizardData _wizardData;
		private readonly FontNameData _data = new FontNameData();

		#endregion
		//--- Constructors ---//

		#region Constructors

		public WizPageFontName(FontWizardData wizardData)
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
			return ValidateInput ();
		}

		public override bool DoPrev()
		{
			return base.DoPrev ();
		}

		public override void UpdateWizardData()
		{
			if (ValidateInput ())
				_wizardData.FontName = _data.FontName;
		}

		#endregion
		#region Private

		private bool ValidateInput()
		{
			// Validation.GetHasError reports binding errors on tbFontName; the name string itself
			// is not inspected.
			return !Validation.GetHasError (tbFontName);
		}

		private void SetStepName(string stepName)
		{
			RequestWizContextEventArgs args = new RequestWizContextEventArgs();
			OnRequestWizContext (args);
			args.Context.SetStepName (GetType (), stepName);
		}

		#region Event handlers

		private void WizPageBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (IsVisible)
			{
				// The name is reloaded on every show, so a name changed elsewhere, such as by the
				// store page's browse dialog, appears here when the user returns.
				_data.FontName = _wizardData.FontName;
			}
		}

		#endregion
		#endregion
	}
}
