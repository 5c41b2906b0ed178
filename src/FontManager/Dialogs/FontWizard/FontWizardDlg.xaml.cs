/*
 * Window that hosts the font creation wizard. Setting Initializer builds the wizard context from
 * initial data and creates four pages in a fixed chain. All pages share one FontWizardData
 * instance, and Result returns that same object from the context. The context's close request sets
 * the dialog result, which is true only when that object is present.
 */
using System;
using System.Windows;
using DispManager.WizardBase;
using FontManager.Dialogs.FontWizard.Data;
using FontManager.Dialogs.Interfaces;

namespace FontManager.Dialogs.FontWizard
{
	/// <summary>
	/// Interaction logic for FontWizardDlg.xaml
	/// </summary>
	public partial class FontWizardDlg : Window
	{
		//--- Attributes ---//

		#region Attributes

		private WizardContext _wizContext;
		private IFontWizardInit _initializer;
		private static readonly System.Resources.ResourceManager _res = new System.Resources.ResourceManager ("FontManager.Resources.LanguageResources.Local.FontWizard.FontWizardDlgRes", typeof (App).Assembly);

		#endregion
		//--- Constructors ---//

		#region Constructors

		public FontWizardDlg()
		{
			InitializeComponent();
		}

		#endregion
		//--- Properties ---//

		#region Properties

		public IFontWizardInit Initializer
		{
			get { return _initializer; }
			set
			{
				// Null is rejected before anything is stored. Each valid assignment rebuilds the
				// wizard, and Result depends on the context created there.
				if (value == null)
					throw new ArgumentNullException ();

				_initializer = value;
				Initialize ();
			}
		}

		public FontWizardData Result
		{
			get { return _wizContext.WizardData as FontWizardData; }
		}

		#endregion
		//--- Methods ---//

		#region Private

		private void Initialize()
		{
			FontWizardData data = Initializer.InitData ();
			_wizContext = new WizardContext (data) {StepLabelCount = 5, RenameLastNext = true};
			DataContext = _wizContext;
			_wizContext.RequestClose += HandleRequestClose;

			CreateWizPages (data);
		}

		private void CreateWizPages(FontWizardData wizardData)
		{
			WizPageBase page = new WizPageFontName (wizardData) { Title = _res.GetString ("wizPageFontName_Title"), StepName = _res.GetString ("wizPageFontName_StepName") };
			_wizContext.AddPage (page);

			page = new WizPageFontSize (wizardData) { Title = _res.GetString ("wizPageFontSize_Title"), StepName = _res.GetString ("wizPageFontSize_StepName") };
			_wizContext.AddPage (page);

			page = new WizPageFontProportion (wizardData) { Title = _res.GetString ("wizPageFontProportion_Title"), StepName = _res.GetString ("wizPageFontProportion_StepName") };
			_wizContext.AddPage (page);

			page = new WizPageStore (wizardData) { Title = _res.GetString ("wizPageStore_Title"), StepName = _res.GetString ("wizPageStore_StepName") };
			_wizContext.AddPage (page);

			// The indexes 0 and 3 match the first and last positions in this four-entry page
			// order.
			Type[] chain = new[] { typeof(WizPageFontName), typeof(WizPageFontSize), typeof(WizPageFontProportion), typeof(WizPageStore) };
			_wizContext.InitPageChain (chain, 0, 3);
		}

		#region Event handlers

		private void HandleRequestClose(object sender, EventArgs e)
		{
			// Assigning DialogResult closes a window opened with ShowDialog; the value is true
			// when the context data is a FontWizardData.
			DialogResult = Result != null;
		}

		#endregion
		#endregion
	}
}
