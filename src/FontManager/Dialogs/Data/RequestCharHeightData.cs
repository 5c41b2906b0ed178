/*
 * View model for picking a 14- or 16-pixel character height as two bound flags, each notifying on
 * change, with 14 preselected.
 */
using FontManager.ViewModel;

namespace FontManager.Dialogs.Data
{
	class RequestCharHeightData : ViewModelBase
	{
		//--- Attributes ---//

		#region Attributes

		private bool _pixelHeight14 = true;
		private bool _pixelHeight16;

		#endregion
		//--- Constructors ---//

		#region Constructors

		public RequestCharHeightData()
		{
		}

		#endregion
		//--- Properties ---//

		#region Properties

		public bool PixelHeight14
		{
			get { return _pixelHeight14; }
			set
			{
				// Equal values return early and raise no notification.
				if (value == _pixelHeight14)
					return;
				_pixelHeight14 = value;
				RaisePropertyChanged ("PixelHeight14");
			}
		}

		public bool PixelHeight16
		{
			get { return _pixelHeight16; }
			set
			{
				if (value == _pixelHeight16)
					return;
				_pixelHeight16 = value;
				RaisePropertyChanged ("PixelHeight16");
			}
		}

		#endregion
	}
}
