/*
 * Base for view models that adds change notification. Subclass setters call RaisePropertyChanged
 * with a property name, which wraps it in event args and passes them to the virtual
 * OnPropertyChanged. That method notifies subscribers only if there are any. VerifyPropertyName is
 * a debug-only check of such names.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace FontManager.ViewModel
{
    /// <summary>
    /// Basic viewmodel implementing data change notification mechanism
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        #region Public events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Protected methods

        /// <summary>
        /// Overrides can observe or change every notification; the null check skips the call when
        /// there are no subscribers.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            var args = new PropertyChangedEventArgs(propertyName);
            OnPropertyChanged(args);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are dropped from builds without
        /// the DEBUG symbol.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        protected void VerifyPropertyName(string propertyName)
        {
            // A null or empty name is accepted, since by the INotifyPropertyChanged convention it
            // means all properties changed.
            if (string.IsNullOrEmpty(propertyName))
                return;

            // Verify that the property name matches an actual property that exists on the object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new ArgumentException(msg);
                else
                    Debug.Fail(msg);
            }
        }

        #endregion

        /// <summary>
        /// False unless a subclass overrides it; with false, an invalid name triggers Debug.Fail
        /// instead of an exception.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion
    }
}
