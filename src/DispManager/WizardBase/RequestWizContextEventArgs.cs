using System;

namespace DispManager.WizardBase {
	/// <summary>
	/// EventArgs class for the WizPageBase
	/// </summary>
	public class RequestWizContextEventArgs : EventArgs {
		#region properties
		/// <summary>
		/// Access of the WizardContext class
		/// </summary>
		public WizardContext Context {
			// Empty until a WizardContext handler fills it; stays null if no context handled the
			// event.
			get;
			set;
		}
		#endregion properties;
		#region ctor
		#endregion ctor
	}
}
