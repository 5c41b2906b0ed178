/*
 * Last wizard page, where the user chooses where the font file is saved. It keeps the folder in
 * StoreData, takes the name, extension and filter from the shared data, and builds the full file
 * name in UpdateWizardData. The browse dialog updates both the shared font name and the folder.
 * DoNext refuses while the path has a validation error, or when the file exists and the user
 * declines to overwrite it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using DispManager.WizardBase;
using FontManager.Dialogs.FontWizard.Data;
using Microsoft.Win32;

namespace FontManager.Dialogs.FontWizard
{
	/// <summary>
	/// Interaction logic for WizPageStore.xaml
	/// </summary>
	public partial class WizPageStore : WizPageBase
	{
		//--- Attributes ---//

		#region Attributes

		private readonly FontWizardData _wizardData;
		private readonly StoreData _data = new StoreData();

		private static readonly System.Resources.ResourceManager _res = new System.Resources.ResourceManager ("FontManager.Resources.LanguageResources.Local.FontWizard.WizPageStoreRes", typeof (App).Assembly);
		#endregion
		//--- Constructors ---//

		#region Constructors

		public WizPageStore(FontWizardData wizardData)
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
			// StoreFileAllowed reads FullFileName, so it relies on UpdateWizardData having set
			// that value; the && skips the prompt when validation fails.
			return ValidateInput () && StoreFileAllowed ();
		}

		public override bool DoPrev()
		{
			return base.DoPrev ();
		}

		public override void UpdateWizardData()
		{
			if (ValidateInput ())
			{
				_wizardData.FilePath = _data.FilePath;
				// For example, folder Fonts, name Big and extension fnt give Fonts\Big.fnt on
				// Windows.
				_wizardData.FullFileName = _data.FilePath + Path.DirectorySeparatorChar + _wizardData.FontName + "." + _wizardData.FileExtension;
			}

		}

		#endregion
		#region Private

		private void btnBrowse_Click(object sender, RoutedEventArgs e)
		{
			if (!ValidateInput ())
				return;

			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = _wizardData.FileFilter;

			// Trailing separators are stripped first so the suggested name doesn't contain a
			// doubled separator.
			_data.FilePath = _data.FilePath.TrimEnd (Path.DirectorySeparatorChar);
			dlg.FileName =  _data.FilePath + Path.DirectorySeparatorChar + _wizardData.FontName;
			try
			{
				// Show save file dialog box
				if (dlg.ShowDialog () == true)
				{
					// The chosen extension is dropped, so FileExtension in the shared data still
					// decides the final extension.
					string fileName = Path.GetFileNameWithoutExtension (dlg.FileName);
					_wizardData.FontName = fileName;

					string directoryName = Path.GetDirectoryName (dlg.FileName);
					_data.FilePath = directoryName.TrimEnd (Path.DirectorySeparatorChar);
				}
			}
			catch (InvalidOperationException)
			{
				MessageBox.Show (_res.GetString("msgErrInvalidPath"), App.Resx.GetString("appName"), MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		private bool ValidateInput()
		{
			return !Validation.GetHasError (tbPath);
		}

		private bool StoreFileAllowed()
		{
			// Because of short-circuiting, the overwrite question appears only when the file
			// exists, and only a Yes answer allows storing.
			return !File.Exists(_wizardData.FullFileName) || 
				MessageBox.Show (string.Format(_res.GetString("msgErrFileExist"), _wizardData.FullFileName), App.Resx.GetString ("appName"), 
					MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes;
		}

		#region Event handlers
		
		private void WizPageBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (IsVisible)
			{
				_data.FilePath = _wizardData.FilePath;
			}
		}

		#endregion
		#endregion
	}
}
