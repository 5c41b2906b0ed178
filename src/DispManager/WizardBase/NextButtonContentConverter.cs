using System;
using System.Windows;
using System.Windows.Data;
using System.Resources;
using System.Globalization;

namespace DispManager.WizardBase {
	/// <summary>
	/// Changes the content string of a button 
	/// </summary>
	/// <remarks>
	///If PrevPage and LastPage are both defined as false then
	/// Last Wizard page reached and Content = finish button content
	/// else
	/// Content = next button content
	/// </remarks>
	internal class NextButtonContentConverter : IMultiValueConverter {
		#region staticfields
		/// <summary>
		/// Created once and shared by all converter instances. The button texts are looked up from
		/// it each time Convert runs.
		/// </summary>
		private static ResourceManager _res = new ResourceManager("FontManager.Resources.LanguageResources.Local.WizardViewRes", typeof(FontManager.App).Assembly);
		#endregion staticfields
		#region IMultiValueConverter Members
		/// <summary>
		/// Evaluate the LastPage and PrevPage properties of a WizPageBase derived class.
		/// If both compete true the lastPage and the finishbutton content string is reached
		/// </summary>
		/// <param name="values">
		/// firse expected value is 
		/// bool?  prevPage
		/// sescond expects value 
		/// bool? lastPage
		/// if lastPage == true && PrevPage == true
		///		return finishbutton.Conetent
		///	else
		///		return nextbutton.Content
		///	
		///	if values are not avaliable
		///		return nextbutton.Content
		/// </param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns>
		/// string Content depend on last and prevpage values of values expetcs
		/// </returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
			// Binding must always supply exactly two values, in the order previous page then last
			// page.
			if(values == null) {
				throw new ArgumentNullException("values");
			}
			if(values.Length != 2) {
				throw new InvalidOperationException("values.Length != 2");
			}
			// An unset binding value is not a bool, so "as" gives null and the Next text is shown.
			bool? prevPage = values[0] as bool?;
			bool? lastPage = values[1] as bool?;
			if(prevPage == null || lastPage == null) {
				// alternative not our business
				return _res.GetString("_nextBtn.Content");
			}
			// Finish appears only when both flags are true; every other combination shows Next.
			if(prevPage.Value && lastPage.Value) {
				return _res.GetString("_finishBtn.Content");
			}
			
			return _res.GetString("_nextBtn.Content");

		}
		/// <summary>
		/// NOT IMPLEMENTED
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetTypes"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns>NOT IMPLEMENTED</returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
			// One-way only; the button text is never pushed back to the source.
			throw new NotSupportedException();
		}
		#endregion
	}
}
