/*
 * Bindable entry for a most-recently-used list: a display text, a file path, and a command with
 * its parameter. Each setter skips both the store and the change notification when the new value
 * equals the old one.
 */
using System.Windows.Input;
using FontManager.ViewModel;

namespace FontManager.ViewModel
{
    public class MruItemVM : ViewModelBase
    {
        #region Public properties

        public string Text
        {
            get { return _text; }
            set
            {
                if (value == _text) { return; }
                _text = value;
                RaisePropertyChanged("Text");
            }
        }

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                if (value == _filePath) { return; }
                _filePath = value;
                RaisePropertyChanged("FilePath");
            }
        }

        public ICommand Command
        {
            get { return _command; }
            set
            {
                // ICommand is an interface, so this compares references: two distinct command
                // objects always count as a change.
                if (value == _command) { return; }
                _command = value;
                RaisePropertyChanged("Command");
            }
        }

        public object CmdParameter
        {
            get { return _cmdParameter; }
            set
            {
                // On object operands == compares references, so two separately boxed values such
                // as 5 and 5 still count as a change and raise the event.
                if (value == _cmdParameter) { return; }
                _cmdParameter = value;
                RaisePropertyChanged("CmdParameter");
            }
        }
        #endregion

        #region Member variables

        private string _text; 
        private string _filePath;
        private ICommand _command;
        private object _cmdParameter;

        #endregion
    }
}
