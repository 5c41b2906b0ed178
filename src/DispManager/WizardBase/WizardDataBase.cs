/*
 * Gives derived wizard data classes property change notification for the view.
 * RaisePropertyChanged builds the event args and passes them through the overridable
 * OnPropertyChanged, which raises PropertyChanged only when a handler is attached.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DispManager.WizardBase {
	/// <summary>
	/// Property change notification as interface for the view
	/// </summary>
	public abstract class WizardDataBase : INotifyPropertyChanged {
		#region public events
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion public events
		#region INotifyPropertyChanged helpers
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
			if(this.PropertyChanged != null)
				this.PropertyChanged(this, e);
		}

		protected void RaisePropertyChanged(string propertyName) {
			PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
			this.OnPropertyChanged(e);
		}

		/// <summary>
		/// Conditional("DEBUG") drops calls to this method from builds without DEBUG. A null or
		/// empty name passes unchecked, and an unknown name throws only when
		/// ThrowOnInvalidPropertyName is true.
		/// </summary>
		[Conditional("DEBUG"), DebuggerStepThrough]
		protected void VerifyPropertyName(string propertyName) {
			if(string.IsNullOrEmpty(propertyName))
				return;

			if(System.ComponentModel.TypeDescriptor.GetProperties(this)[propertyName] == null) {
				string msg = "Invalid property name: " + propertyName;

				if(this.ThrowOnInvalidPropertyName)
					throw new ArgumentException(msg);
			}
		}

		/// <summary>
		/// A derived class can override this to make VerifyPropertyName throw ArgumentException on
		/// names the instance lacks.
		/// </summary>
		protected virtual bool ThrowOnInvalidPropertyName {
			get;
			private set;
		}
		#endregion INotifyPropertyChanged helpers
	}
}
