using System;
using System.Linq;

using System.Windows.Controls;
using System.Windows.Markup;
using System.Diagnostics;

namespace DispManager.WizardBase {
	/// <summary>
	/// Abstract base class for a wizard Pageobject
	/// Each derived class is selfcontainted and need not to know anything about the order or the other wizard pages
	/// </summary>
	/// <remarks>
	///	Steps:
	///		1)Create a WizPageBase derived class for choose display type
	///	Stored information for the display type
	///	resolution
	///	no of characters per line
	///	Use Case:
	///		1
	///		2) Create a Wizard class for chosing the font type (should be used for the roundtype and rectangular type)
	///		
	///		3) Create a object for data exchange between the two wizard pages. 
	///	Us a NOTIFY interface for the properties to support the binding from the wizard view to the data template
	///		this.NextEnabled and this.PrevEnabled 
	///		Neither and wizarddata
	///		Use a relais command for it
	///		
	///		4) Process Lifetime of the wizzard 
	///			a) Create xaml wizard views (2x)
	///			b) Create a Pagechain for the wizard (implements the decision logic)
	///			c) Run the wizard (e.g. click by button)
	///				use a helper method to do this !!!
	///			-Create a new WizardContext class with creates a ne wizard frame
	///			-AddPage instances of the WizPageBase derived pages (see also 1, 2)
	///			-Add the Datacontext to the WizardView
	///			-Set the datacontext to the hirzontal content control of the wizard view
	///		5) Add comboBox command to start the Wizard
	///		6) Process the computation after the finish wizard was reached --> different callers for different roundtypes
	///		
	/// </remarks>
	public class WizPageBase : System.Windows.Controls.UserControl {
		
		#region fields
		/// <summary>
		/// Backing value for PrevEnabled; it is combined with the PrevPage check in the getter.
		/// </summary>
		private bool _prevEnabled;
		#endregion
		#region events
		/// <summary>
		/// Event to move to the next wizard page
		/// </summary>
		public event EventHandler<NextPageEventArgs> RequestNextPage;
		/// <summary>
		/// CMD_RequestUpdateStep
		/// </summary>
		public event EventHandler PageChainChanged;
		/// <summary>
		/// EVT_RequestWizContext
		/// </summary>
		public event EventHandler<RequestWizContextEventArgs> RequestWizContext;
		#endregion events
		#region ctor
		/// <summary>
		/// Must exist for xaml instantiation
		/// </summary>
		public WizPageBase() {
		}
		#endregion ctor
		#region properties
		/// <summary>
		/// Each wizradpageobject can be controlled by view buttons inside the wizard.
		/// Normally every page is linked with its precedent and after succesor objects.
		/// You can set a NextEnabled property of a derived object if a deactivation of the next button inside the view is desired.
		/// </summary>
		public bool NextEnabled {
			get;
			protected set;
		}
		/// <summary>
		/// Each wizradpageobject can be controlled by view buttons inside the wizard.
		/// Normally every page is linked with its precedent and after succesor objects. 
		/// If the object was the first object (PrevPage == null) PrevEnabled is always false 
		/// else
		/// You can set a PrevEnabled property of a derived object if a deactivation of the prev button inside the view is desired.
		/// </summary>
		public bool PrevEnabled {
			get {
				// Prev is always disabled on the first page of a chain, whatever the page sets.
				return (this.PrevPage != null) && this._prevEnabled;
			}
			protected set {
				this._prevEnabled = value;
			}
		}
		/// <summary>
		/// WizpageObject has an arbitray title  
		/// </summary>
		/// <remarks>
		/// At the time there is no binding necessary in the view between the class objects. 
		/// Because it is a reimplementation and can shared the data context with the wizard view.
		/// It returns null at the moment.
		/// <see cref="WizardContext"/>
		/// </remarks>
		public string Title {
			get;
			set;
		}
		/// <summary>
		/// A page object as real firstObject doesn´t show any information about its predecessor. No predecessor exists!
		/// </summary>
		public WizPageBase PrevPage {
			get;
			set;
		}
		/// <summary>
		/// A page object as lastObject doesn´t show any information about its successor. No successor exists!
		/// This property hold the successor object inside WizardContext.Steps also.
		/// We need it if we are in an incomplete  wizard inside the whole application and need to jump over the last object
		/// </summary>
		public WizPageBase NextPage {
			get;
			set;
		}
		/// <summary>
		/// A property of LastPage is set to true  if it was detected inside the SetPageChain method.
		/// </summary>
		/// <remarks>
		/// <see cref="WizPageBase.SetPageChain"/>
		/// </remarks>
		public bool LastPage {
			get;
			private set;
		}
		/// <summary>
		/// a StepName is used by the wizardview for display reasons.
		/// It displays the step label at the top of the win and makes a goody (arrow) current wizard page.
		/// The WizardContext.StepLabelCount property is used to control the number of labels displayed in the top of the win.
		/// see also WizardContext for what more is done here.
		/// </summary>
		public string StepName {
			get;
			set;
		}

		#endregion properties
		#region methods
		/// <summary>
		/// Transfers datacontext data to wizard data
		/// </summary>
		/// <remarks>
		/// Be carefull about misadventure "Do double computation". You can use a bool flag for datavalidation to avoid this.
		/// We need a WizardDataBase not nullwroning exceptions so don´t use this before check it.
		/// </remarks>
		public virtual void UpdateWizardData() {
		}
		/// <summary>
		/// Process before a wizard page is shown
		/// </summary>
		public virtual void DoBeforeShow() {
		}
		/// <summary>
		/// Process after the next button was clicked
		/// </summary>
		public virtual bool DoNext() {
			return true;
		}
		/// <summary>
		/// Process after the prev button was clicked
		/// </summary>
		public virtual bool DoPrev() {
			return true;
		}
		
		/// <summary>
		/// Link pages to wizard page chain
		/// </summary>
		/// <param name="pageChain">Any other page not included inside the chain will not be displayed</param>
		/// <param name="indexNext">position in pagechin of the page object to be shown after clicking next button</param>
		/// <param name="prevPage">predecessor page object or null</param>
		/// <param name="indexLast">position in pagechin of the last page object or -1</param>
		public virtual void SetPageChain(Type[] pageChain, int indexNext, WizPageBase prevPage, int indexLast) {
			// prev link
			if(indexNext < 0 || indexNext > pageChain.Length) {
				// indexNext equal to the chain length is allowed and marks the end of the chain.
				throw new ArgumentOutOfRangeException("indexNext");
			}
			if(indexLast >= pageChain.Length) {
				throw new ArgumentOutOfRangeException("indexLast");
			}
			
			this.PrevPage = prevPage;
			// Reset first, so a page that is not resolved during relinking ends up with no
			// successor.
			this.NextPage = null;
			// Only the page at the explicit last index is marked, compared by exact type.
			this.LastPage = (indexLast >= 0 ? (this.GetType() == pageChain[indexLast]) : false);
			// pageChain was already dereferenced in the checks above, so a null chain never gets
			// this far.
			if(pageChain == null) {
				return;
			}
			// follow link 
			if(indexNext < pageChain.Length) {
				// call host
				this.OnRequestNextPage(new NextPageEventArgs(pageChain[indexNext], false));
				if(this.NextPage != null) {
					// Recursion continues down the chain, one level per page.
					this.NextPage.SetPageChain(pageChain, ++indexNext, this, indexLast);
				}
			} else {
				// event PageChainChanged
				this.OnPageChainChanged();
			}
		}
		/// <summary>
		/// Event firing
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnRequestNextPage(NextPageEventArgs e) {
			if(e == null) {
				throw new ArgumentNullException("e");
			}
			EventHandler<NextPageEventArgs> handler = this.RequestNextPage;
			if(handler == null) {
				// A page must be added to a WizardContext before it is linked.
				throw new InvalidOperationException("RequestNextPage Event must have a listener");
			} else {
				handler(this, e);
			}
		}
		/// <summary>
		/// Event firing
		/// </summary>
		protected virtual void OnPageChainChanged() {
			EventHandler handler = this.PageChainChanged;
			if(handler == null) {
				throw new InvalidOperationException("PageChainChanged Event must have a listener");
			} else {
				handler(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Event firing
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnRequestWizContext(RequestWizContextEventArgs e) {
			if(e == null) {
				throw new ArgumentNullException("e");
			}
			EventHandler<RequestWizContextEventArgs> handler = this.RequestWizContext;
			if(handler == null) {
				throw new InvalidOperationException("RequestWizContext Event must have a listener");
			} else {
				handler(this, e);
			}
		}
		#endregion methods
	}
}
