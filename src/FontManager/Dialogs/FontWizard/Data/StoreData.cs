/*
 * Wizard-step data for the target folder of the new font file; FilePath notifies bindings only
 * when it actually changes.
 */
using DispManager.WizardBase;

namespace FontManager.Dialogs.FontWizard.Data
{
	public class StoreData : WizardDataBase
	{
		#region Attributes

		private string _filePath;

		#endregion
		//--- Properties ---//

		#region Properties

		public string FilePath
		{
			get { return _filePath; }
			set
			{
				if (value == _filePath)
					return;
				_filePath = value;
				RaisePropertyChanged("FilePath");
			}
		}

		#endregion
		//--- Constructors ---//

		#region Constructors

		public StoreData()
		{
		}

		#endregion

	}
}
