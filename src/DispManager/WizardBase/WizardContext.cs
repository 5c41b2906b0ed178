using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using System.Windows.Input;

using DispManager.WizardBase.Command;


namespace DispManager.WizardBase {
	/// <summary>
	/// Encapsulate the functionaliy to switch between the pages inside the wizard
	/// </summary>
	/// <remarks>
	/// This class holds all wizard pages and makes the switching between the different
	/// wizard pages easy. Only one page is visible. The bindable property CurrentPage stores the
	/// current wizard page. This property was binded in the wizard view. the bindable Steps property 
	/// supporting the display of the progress inside the wizard view.
	/// A hint aboud the StepLabelCount (first value = 3): If you run in trouble with the textwith of the title text
	/// in the win then increase the steplabelcount from one for a new calculation. 
	/// This was a need for the window with of about 600 pixel.
	/// </remarks>
	public class WizardContext : INotifyPropertyChanged {
		
		#region fields
		/// <summary>
		/// Keyed by the page's runtime type, so only one page instance per type can be registered.
		/// </summary>
		private Dictionary<Type, WizPageBase> _pages = new Dictionary<Type, WizPageBase>();
		private WizPageBase _currentPage;
		private ReadOnlyCollection<StepInfo> _steps;
			
		// Relaycommands
		private RelayCommand _nextPageCommand;
		private RelayCommand _prevPageCommand;
		private RelayCommand _cancelCommand;
		#endregion
		#region ctor
		/// <summary>
		/// Create a WizardContext
		/// </summary>
		/// <remarks>
		/// Data are stored inside the WizardData property and can be used by the pageobjects.
		/// </remarks>
		/// <param name="wizardData">WizardData data exchange instance</param>
		public WizardContext(object wizardData) {
			// Cancel later sets WizardData to null, so it is non-null only until the wizard is
			// cancelled.
			if(wizardData == null) {
				throw new ArgumentNullException("wizardData");
			}
			this.WizardData = wizardData;
			// The default number of step labels shown in the header.
			this.StepLabelCount = 3;
		}
		#endregion
		#region events
		/// <summary>
		/// Notify the view for changed INotifiProperties
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Helper for repeated notifications
		/// </summary>
		/// <param name="propertyName">NotifyPropertyName of the changed INotifyProperty</param>
		protected virtual void OnPropertyChanged(string propertyName) {
			// Runs on the caller's thread with no marshalling.
			if(this.PropertyChanged != null) {
				this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		#region properties

		/// <summary>
		/// The current Wizard page object
		/// </summary>
		public WizPageBase CurrentPage {
			get {
				return this._currentPage;
			}
			private set {
				// Reference equality; setting the same page again raises no notifications.
				if(value == this._currentPage) {
					return;
				}
				this._currentPage = value;
				this.OnPropertyChanged("CurrentPage");
				// IsOnLastPage and Steps depend on the current page, so bound views are told to
				// read them again.
				this.OnPropertyChanged("IsOnLastPage");
				this.OnPropertyChanged("Steps");
			}
		}
		/// <summary>
		/// Stores a collection of all steps inside the wizard page chain
		/// </summary>
		public ReadOnlyCollection<StepInfo> Steps {
			get {
				// Rebuilt on every get by walking the chain, so callers always see the current
				// links.
				this.UpdateSteps();
				return this._steps;
			}
		}
		
				/// <summary>
		/// Data property for data exchange for the wizard view
		/// </summary>
		public object WizardData {
			get;
			private set;
		}
		/// <summary>
		/// Number of steps text blocks inside the wizard header view
		/// </summary>
		public int StepLabelCount {
			get;
			set;
		}
		/// <summary>
		/// Not read anywhere in this class.
		/// </summary>
		public bool RenameLastNext {
			get;
			set;
		}
		#endregion properties
		
		#region methods
		/// <summary>
		/// Adds a page to the wizard context page buffer to support the switch between them
		/// </summary>
		/// <remarks>
		/// adds internal handles for the events RequestNextPage, PageChainChange, RequestWizContext
		/// which are raised in the derived wizardpages of the class WizardBase
		/// </remarks>
		/// <param name="page">derived page object of the WizardBase class</param>
		public void AddPage(WizPageBase page) {
			// The page type is the key in the registry.
			if(page == null) {
				throw new ArgumentNullException();
			}
			// The handlers are never removed, so a page stays linked to this context.
			page.RequestNextPage += this.HandleRequestNextPage;
			page.PageChainChanged += this.HandlePageChainChanged;
			page.RequestWizContext += new EventHandler<RequestWizContextEventArgs>(HandleRequestWizContext);
			
			// Dictionary.Add throws if a page of the same type was already added.
			this._pages.Add(page.GetType(), page);
		}
		/// <summary>
		/// Initialisation of navigation chain of the wizard page objects
		/// </summary>
		/// <remarks>
		/// This method initialize a navigation over wizard page objects. If everthing was ok, the firt page inside the pagechain will be shown!
		/// </remarks>
		/// <param name="pageChain">an array of page objects behind a page type inside the right order. 
		/// The page objects must added with AddPage before.
		/// </param>
		/// <param name="currentPageIndex">number of the wizard page which should shown including without changes of the wizard linking.
		/// the index runs from 0 to pageChain.Lenght -1
		/// </param>
		/// <param name="lastPageIndex">defines the last page in the wizard page chain to identify when the fisnish of the wizard is reached.
		/// The lastPageIndex between 0 and pageChain.Lenght -1 are reserved for setting an explicite number.
		/// Set the parameter lastPageIndex = -1 to deactivate this funcionality. Then the page chain length defines the lastpage. 
		/// e.g. There is no need to add different page chains for the round and rectangle display.
		/// You can share the same object for the dataexchange and a the link for the next Step with an specific page object which was added to the pagechain.
		/// e.g
		/// Chain A:  a -> b -> z -> d -> e -> f
		/// Chain B:  a -> b -> c -> d -> e -> f
		/// Pagecollection for A and B = (a,b,c,d,e,f,z)
		/// Pagechain A = (a,b,z,d,e,f);
		/// pagechain B = (a,b,c,d,e,f);
		/// lastpage is z for A and f for B!
		/// </param>
		public void InitPageChain(Type[] pageChain, int currentPageIndex, int lastPageIndex) {
			if(pageChain == null) {
				throw new ArgumentNullException("pageChain");
			}
			if(pageChain.Length == 0) {
				throw new ArgumentException("empty pageChain");
			}
			if(currentPageIndex < 0 || currentPageIndex >= pageChain.Length) {
				throw new ArgumentOutOfRangeException("currentPageIndex");
			}
			// A value of -1 or any other negative number turns off the explicit last-page marker.
			if(lastPageIndex >= pageChain.Length) {
				throw new ArgumentOutOfRangeException("lastPageIndex");
			}
			// This fails before any linking if no pages were registered.
			if(this._pages.Count == 0) {
				throw new IndexOutOfRangeException("No Pages");
			}

			// The first chain entry must be registered, or there is nothing to start linking from.
			WizPageBase firstPage = this.FindPage(pageChain[0]);
			if (firstPage == null)
            {
                throw new NullReferenceException("firstPage, real first page");
            }
			
			// rekursive
			firstPage.SetPageChain(pageChain, 1, null, lastPageIndex);
			
			// search current page to show
			WizPageBase show = this.FindPage(pageChain[currentPageIndex]);
			// The page at the current index must be registered; it is not checked to be inside the
			// linked part of the chain.
			if(show == null) {
				throw new InvalidOperationException("first page to show doesn´t exists");
			} else {
				// show
				this.ShowPage(show, false);
			}
		}
		
		/// <summary>
		/// Set a StepName for the current Wizard page.
		/// </summary>
		/// <remarks>
		/// A new calculation for the Steps property is done after the assignment
		/// </remarks>
		/// <param name="pageType">pagetype from the pagechain</param>
		/// <param name="name">to be assigned</param>
		public void SetStepName(Type pageType, string name) {
			if(pageType == null) {
				throw new ArgumentNullException("pageType");
			}
			if(name == null) {
				throw new ArgumentNullException("name");
			}
			WizPageBase page = this.FindPage(pageType);
			if(page != null) {
				// Steps reads names live, so raising the event is enough to refresh the header
				// labels.
				page.StepName = name;
				// recalc
				this.OnPropertyChanged("Steps");
			} else {
				throw new InvalidOperationException("pageType not registered");
			}
		}
		#endregion methods
		#region privat methods
		/// <summary>
		/// Builds at most StepLabelCount entries, starting at StartStep, so the header shows a
		/// sliding window of the chain.
		/// </summary>
		private void UpdateSteps() {
			List<StepInfo> steps = new List<StepInfo>();
			
			int startStep = this.StartStep();
			int skipStep = -1;
			int outStep = 0;
			// Walks forward from the head found through PrevPage links.
			for(WizPageBase page = this.FirstPage(); page != null; page = page.NextPage) {
				skipStep++;
				if(skipStep >= startStep) {
					StepInfo step = new StepInfo(page.StepName, (page == this.CurrentPage));
					steps.Add(step);
					// outStep counts only entries added to the list, not pages skipped before the
					// window.
					if(++outStep >= this.StepLabelCount) {
						break;
					}
				}
				
			}
			this._steps = new ReadOnlyCollection<StepInfo>(steps);
		}
		
		/// <summary>
		/// Walks back through PrevPage links to the head of the chain; null if there is no current
		/// page.
		/// </summary>
		private WizPageBase FirstPage() {
			if(this.CurrentPage != null) {
				WizPageBase retVal = this._currentPage;
				while(retVal.PrevPage != null) {
					retVal = retVal.PrevPage;
				}
				return retVal;
			} else {
				return null;
			}
		}
		
		private int StepCount() {
			int retVal = 0;
			for(WizPageBase page = this.FirstPage(); page != null; page = page.NextPage) {
				retVal++;
			}
			return retVal;
		}
		
		/// <summary>
		/// Picks the first index of the window. For example, with 6 steps, 3 labels and current
		/// index 3, the window starts at 3 and then 2 after the adjustment below, showing 2,3,4.
		/// </summary>
		private int StartStep() {
			int count = this.StepCount();
			int retVal = 0;
			int currenStepIndex = this.CurrentStepIndex();
			if(count > this.StepLabelCount) {
				// Moves the window to the current step until it would run past the end, then pins
				// it to the last StepLabelCount steps.
				if((count - this.StepLabelCount)		>= currenStepIndex) {
					retVal = currenStepIndex;
				} else {
					retVal = count - this.StepLabelCount;
				}
			}
			// Keeps one earlier step visible, unless the current step is the first one.
			if(retVal == currenStepIndex && currenStepIndex > 0) {
				retVal--;
			}
			return retVal;
		}
		
		/// <summary>
		/// Gives the last index if CurrentPage is not in the chain, and -1 if the chain is empty.
		/// </summary>
		private int CurrentStepIndex() {
			int retVal = -1;
			for(WizPageBase page = this.FirstPage(); page != null; page = page.NextPage) {
				retVal++;
				if(page == this.CurrentPage) {
					break;
				}
			}
			return retVal;
		}
		
		/// <summary>
		/// Find a page object inside the pagebuffer
		/// </summary>
		/// <param name="pageType">param of the page object need to find</param>
		/// <returns>page object or null</returns>
		private WizPageBase FindPage(Type pageType) {
			if(pageType == null) {
				throw new ArgumentNullException("pageType");
			}
			// An unknown type gives null instead of an exception.
			try {
				return this._pages[pageType];
			} catch(KeyNotFoundException) {
				return null;
			}
		}
		
		/// <summary>
		/// Show the page object
		/// </summary>
		/// <remarks>
		/// Assignes the CurrentPage and calls the DoBeforeShow method if the parameter is true
		/// </remarks>
		/// <param name="page">a page object ro be shown</param>
		/// <param name="doBeforeShow">to be used if there are datasources inside a page object which
		/// has to be initialized before shown first</param>
		private void ShowPage(WizPageBase page, bool doBeforeShow) {
			if(page == null) {
				throw new ArgumentNullException("page");
			}
			// call one time before show first
			if(doBeforeShow) {
				// Runs before CurrentPage changes, so the page is ready when the view binds to it.
				page.DoBeforeShow();
			}
			
			this.CurrentPage = page;
		}
		
		/// <summary>
		/// Event handle for the WizPageBase class
		/// </summary>
		/// <param name="sender">WizPageBase object which raises this event</param>
		/// <param name="e"></param>
		private void HandleRequestNextPage(object sender, NextPageEventArgs e) {
			// The sender must be a WizPageBase, or this cast throws.
			WizPageBase currentPage = (WizPageBase)sender;
			
			if(e == null) {
				return;
			}
			
			// A null page type ends the chain at the sender.
			if(e.PageType == null) {
				currentPage.NextPage = null;
				return;
			}
			
			// search next page
			WizPageBase next = this.FindPage(e.PageType);
			// An unregistered type also leaves NextPage null, which stops the recursive linking.
			currentPage.NextPage = next;
		}

		private void HandlePageChainChanged(object sender, EventArgs e) {
			this.OnPropertyChanged("Steps");
		}

		private void HandleRequestWizContext(object sender, RequestWizContextEventArgs e) {
			// Gives the requesting page a reference to this context.
			e.Context = this;
		}
		#endregion privat methods
		#region commands
		/// <summary>
		/// ICommand for the NextButton
		/// </summary>
		public ICommand NextPageCommand {
			get {
				if(this._nextPageCommand == null) {
					// Created lazily and then reused, so every binding shares one command
					// instance.
					this._nextPageCommand = new RelayCommand(this.NextPageExecute, this.NextPageCanExecute);
				}
				return this._nextPageCommand;
			}
		}
		/// <summary>
		/// Process the next button clicked event command
		/// </summary>
		/// <remarks>
		/// Check the Next button enabled state before.
		/// The current page object transfers its data (UpdateWizardData) and validates it (DoNext).
		/// if finish page reached then
		///		OnRequestClose
		/// else
		///		ShowPage of the next page
		/// </remarks>
		private void NextPageExecute() {
			// Checked again here, because Execute can be called without the binding checking
			// first.
			if(this.NextPageCanExecute()) {
				// exchange data
				this.CurrentPage.UpdateWizardData();
				// call the page object to verify and react at validation results
				if(this.CurrentPage.DoNext() == false) {
					return;
				}
				if(!this.IsOnLastPage) {
					// A page that is not marked last but has no successor means the chain is
					// broken.
					if(this.CurrentPage.NextPage == (WizPageBase)null) {
						throw new InvalidOperationException("LastPage not defined");
					} else {
						// DoBeforeShow runs for the new page when moving forward.
						this.ShowPage(this.CurrentPage.NextPage, true);
					}
				} else {
					// Throws if no view is listening for RequestClose.
					this.OnRequestClose();
				}
			}
		}
		/// <summary>
		/// Validates the NextButton command for enabled State
		/// </summary>
		/// <returns>NextButton visibiliy true or false</returns>
		private bool NextPageCanExecute() {
			// Next is disabled before any chain has been initialised.
			if(CurrentPage == null) {
				return false;
			}
			return this.CurrentPage.NextEnabled;
		}

		/// <summary>
		/// True if the current page is the last page and has no successor
		/// </summary>
		public bool IsOnLastPage {
			get {
				// Throws NullReferenceException when no page is current. A page marked last that
				// still has a NextPage is not treated as last.
				return this.CurrentPage.LastPage
					&& this.CurrentPage.NextPage == null;
			}
		}
		/// <summary>
		/// GUI command for the Prev button
		/// </summary>
		public ICommand PrevPageCommand {
			get {
				if(this._prevPageCommand == null) {
					this._prevPageCommand = new RelayCommand(this.PrevPageExecute, this.PrevPageCanExecute);
				}
				return this._prevPageCommand;
			}
		}
		/// <summary>
		/// Process the prev button clicked event command
		/// </summary>
		private void PrevPageExecute() {
			if(this.PrevPageCanExecute()) {
				// Data is copied back even when moving backwards, so input on the page is not
				// lost.
				this.CurrentPage.UpdateWizardData();
				// if data not valid prevPage operation should not be done
				if(this.CurrentPage.DoPrev() == false) {
					return;
				}
				if(this.CurrentPage.PrevPage != null) {
					// DoBeforeShow is not called when going back.
					this.ShowPage(this.CurrentPage.PrevPage, false);
				}
			}
		}
		/// <summary>
		/// Validates the PrevButton command for enabled State
		/// </summary>
		/// <returns>PrevButton enabled true or false</returns>
		private bool PrevPageCanExecute() {
			if(this.CurrentPage == null) {
				return false;
			}
			// PrevEnabled is already false on the first page of the chain.
			return this.CurrentPage.PrevEnabled;
		}
		/// <summary>
		/// GUI command for the Cancel button
		/// </summary>
		public ICommand CancelCommand {
			get {
				if(this._cancelCommand == null) {
					this._cancelCommand = new RelayCommand(this.CancelExecute);
				}
				return this._cancelCommand;
			}
		}
		/// <summary>
		/// Discards the wizard data and requests closing of the wizard
		/// </summary>
		private void CancelExecute() {
			// Cleared before the close request, so listeners can tell a cancel from a finish by a
			// null WizardData.
			this.WizardData = null;
			this.OnRequestClose();
		}
		/// <summary>
		/// notifies the views the wizard can be closed
		/// </summary>
		public event EventHandler RequestClose;
		/// <summary>
		/// Raises the RequestClose event
		/// </summary>
		private void OnRequestClose() {
			EventHandler handler = this.RequestClose;
			// Closing needs a view to act on it, so a missing listener throws.
			if(handler == null) {
				throw new InvalidOperationException("RequestClose must have a listener");
			}
			handler(this, EventArgs.Empty);
		}
		#endregion commands;
		#region statics
		/// <summary>
		/// With this helper you can create a new pagechain based upon two partial pagechains
		/// </summary>
		/// <param name="chainPart1">page chain (i.e: a, b, c)</param>
		/// <param name="chainPart2">page chain (i.e: d, e, f)</param>
		/// <returns>i.e: a, b, c, d, e, f</returns>
		public static Type[] AppendPageChain(Type[] chainPart1, Type[] chainPart2) {
			if(chainPart1 == null || chainPart2 == null) {
				throw new ArgumentNullException();
			}
			// Order is kept, with part 1 followed by part 2. Duplicate types are not removed.
			Type[] retVal = new Type[chainPart1.Length + chainPart2.Length];
			int baseIndex = 0;
			Array.Copy(chainPart1, 0, retVal, baseIndex, chainPart1.Length);
			baseIndex += chainPart1.Length;
			Array.Copy(chainPart2, 0, retVal, baseIndex, chainPart2.Length);
			return retVal;
		}
		#endregion statics
	}
}
