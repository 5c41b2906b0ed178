/*
 * Holds the main window's width, height, top and left for binding. The constructor reads them from
 * a new WndBoundSettings, and each setter raises PropertyChanged only when the value differs.
 * Store copies all four into another WndBoundSettings and saves it, so changes persist only when
 * Store is called. Nothing is written when a property changes.
 */
using FontManager.Components.Storage;

namespace FontManager.ViewModel
{
    /// <summary>
    /// Size and position of the main window, loaded from and stored to the window bound
    /// settings.
    /// </summary>
    public class MainWndBoundsVM : ViewModelBase
    {
        #region Members

        private double _width;
        private double _height;
        private double _top;
        private double _left;

        #endregion

        #region Constructors

        public MainWndBoundsVM()
        {
            // The stored bounds are read once, here. Later changes to the settings are not seen by
            // this instance.
            WndBoundSettings settings = new WndBoundSettings();
            _width = settings.WindowWidth;
            _height = settings.WindowHeight;
            _top = settings.WindowTop;
            _left = settings.WindowLeft;
        }

        #endregion

        #region Public properties

        public double Width
        {
            get { return _width; }
            set
            {
                // An equal value returns early, so a binding that writes back the same value
                // raises nothing. NaN never compares equal, so setting NaN raises every time. The
                // other three setters use the same guard.
                if (value == _width) { return; }
                _width = value;
                RaisePropertyChanged("Width");
            }
        }

        public double Height
        {
            get { return _height; }
            set
            {
                if (value == _height) { return; }
                _height = value;
                RaisePropertyChanged("Height");
            }
        }

        public double Top
        {
            get { return _top; }
            set
            {
                if (value == _top) { return; }
                _top = value;
                RaisePropertyChanged("Top");
            }
        }

        public double Left
        {
            get { return _left; }
            set
            {
                if (value == _left) { return; }
                _left = value;
                RaisePropertyChanged("Left");
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Saves the bounds.
        /// </summary>
        public void Store()
        {
            // A new settings object receives all four values before Save, so the bounds are
            // written together.
            WndBoundSettings settings = new WndBoundSettings();
            settings.WindowWidth = Width;
            settings.WindowHeight = Height;
            settings.WindowTop = Top;
            settings.WindowLeft = Left;
            settings.Save();
        }

        #endregion
    }
}
