/*
 * Wizard-step data for the character cell sizes a font is created in, with one bound flag per size
 * that raises a change notification only on a real change. The application settings decide whether
 * the 5x8 size is offered.
 */
using DispManager.WizardBase;
using FontManager.Properties;

namespace FontManager.Dialogs.FontWizard.Data
{
	internal class FontSizeData : WizardDataBase
	{
		//--- Attributes ---//

		#region Attributes

		private bool _size5x7;
		private bool _size10x7;
		private bool _size5x8;
		private bool _size8x16;
		private bool _size10x16;
		private bool _size16x16;

		/// <summary>
		/// This is read once from the settings when the instance is created, so later setting
		/// changes don't reach an existing instance.
		/// </summary>
		private bool _enableSize5x8 = Settings.Default.Font5x8;

		#endregion
		//--- Properties ---//

		#region Properties

		public bool Size5x7
		{
			get { return _size5x7; }
			set
			{
				if (value == _size5x7)
					return;
				_size5x7 = value;
				RaisePropertyChanged ("Size5x7");
			}
		}

		public bool Size10x7
		{
			get { return _size10x7; }
			set
			{
				if (value == _size10x7)
					return;
				_size10x7 = value;
				RaisePropertyChanged ("Size10x7");
			}
		}

		public bool Size5x8
		{
			get { return _size5x8; }
			set
			{
				if (value == _size5x8)
					return;
				_size5x8 = value;
				RaisePropertyChanged ("Size5x8");
			}
		}

		public bool Size8x16
		{
			get { return _size8x16; }
			set
			{
				if (value == _size8x16)
					return;
				_size8x16 = value;
				RaisePropertyChanged ("Size8x16");
			}
		}

		public bool Size10x16
		{
			get { return _size10x16; }
			set
			{
				if (value == _size10x16)
					return;
				_size10x16 = value;
				RaisePropertyChanged ("Size10x16");
			}
		}

		public bool Size16x16
		{
			get { return _size16x16; }
			set
			{
				if (value == _size16x16)
					return;
				_size16x16 = value;
				RaisePropertyChanged ("Size16x16");
			}
		}

		/// <summary>
		/// Read-only, so the view can enable or disable the 5x8 choice but cannot change the
		/// setting through it.
		/// </summary>
		public bool EnableSize5x8
		{
			get { return _enableSize5x8; }
		}

		#endregion
		//--- Constructors ---//

		#region Constructors
		public FontSizeData ()
		{
		}

		#endregion
	}
}
