using System;

namespace DispManager.WizardBase {
	/// <summary>
	/// EventArgs for the NextPage event in the WizPageBase class
	/// </summary>
	/// <remarks>
	/// The PageType property stores the type of a page or null
	/// </remarks>
	public class NextPageEventArgs : EventArgs {
		  #region fields
		/// <summary>
		/// Null means the requesting page has no successor.
		/// </summary>
		private Type _pageType;
		#endregion fields
		#region properties
		/// <summary>
		/// PageType of next page or null
		/// </summary>
		public Type PageType {
			// WizardContext clears the sender's NextPage when this is null.
			get {
				return this._pageType;
			}
		}
		#endregion properties
		#region ctor
		/// <summary>
		/// Create the event args for a request of the next page
		/// </summary>
		/// <param name="pageType">type of the next page or null</param>
		/// <param name="finishPage">not evaluated</param>
		public NextPageEventArgs(Type pageType, bool finishPage) {
			// finishPage is ignored and is not stored.
			this._pageType = pageType;
		}
		#endregion ctor
	}
}
