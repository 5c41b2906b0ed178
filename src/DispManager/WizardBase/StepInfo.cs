namespace DispManager.WizardBase {
	/// <summary>
	/// Stores the current wizard pagename with was recognized as current page
	/// </summary>
	/// <remarks>
	/// Need by the title bar view for number wizard pages
	/// </remarks>
	public class StepInfo {
		/// <summary>
		/// And wizard page object have a name (see WizPageBase.StepName property)
		/// </summary>
		public string Name {
			// May be null if a page never had a StepName set.
			get;
			private set;
		}
		/// <summary>
		/// And wizard page object knows if is the current page inside a wizard page chain
		/// </summary>
		public bool IsCurrentStep {
			// Fixed when the list is built; the Steps property rebuilds the whole list on every
			// read.
			get;
			private set;
		}
		/// <summary>
		/// Create an Stepinfo to be used in a wizard view
		/// </summary>
		/// <param name="name">arbitary step name of a wizard page object</param>
		/// <param name="isCurrentStep">knows if it is the current wizard page object of the page chain</param>
		public StepInfo(string name, bool isCurrentStep) {
			// No validation is done, so null names are kept as they are.
			this.Name = name;
			this.IsCurrentStep = isCurrentStep;
		}
	}
}
