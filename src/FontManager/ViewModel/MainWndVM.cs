/*
 * Drives the font editor's main window. It holds one loaded character set and shows three
 * neighbouring characters, previous, current and next, in three dot-matrix models, wrapping from
 * the last map code to the first and back. Selecting a list index turns it into a map code, writes
 * any edited matrices back into the set and then reloads the three matrices around the new code.
 * Edits reach the set only at such flushes, or when CharacterSet or GetCharacter is read; a
 * Modified flag raised by any matrix marks the set modified and puts an asterisk in the title. The
 * routed commands built in the constructor take effect once AddCommandBindings attaches them; Init
 * loads the recent-file list and toolbar layout, and Closing saves them along with the window
 * bounds.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Input;
using FontManager.Commands;
using FontManager.Components.Storage;
using FontManager.Controls.DotMatrixCtrl;
using FontManager.Helper;
using FontManager.Interfaces;
using FontManager.Properties;
using Pelmeto.SXTools.Fonts;

namespace FontManager.ViewModel
{
    /// <summary>
    /// The character-set interfaces are served by delegating to _characterSet and to the middle
    /// matrix, which always holds the current character.
    /// </summary>
    public class MainWndVM : ViewModelBase, ISXCharsetHandler, IDotMatrixEdit, ISXCharacterSetEdit
    {
        #region Members

        /// <summary>
        /// Caps the recent-file list at ten entries; the character step commands also use it as
        /// their jump of ten map codes.
        /// </summary>
        private const int MRU_LIST_MAX = 10;
        /// <summary>
        /// Gap in pixels between uncoupled dot matrices; coupling switches the gap to Auto.
        /// </summary>
        private const int SPACE_WIDTH = 20;

        /// <summary>
        /// Map codes shown in DotMatrix1, DotMatrix2 and DotMatrix3 (previous, current, next), set
        /// together by ViewCharacterGroup and used by UpdateCharacterGroup to write each matrix
        /// back to its own code.
        /// </summary>
        private int _mapCode1;
        private int _mapCode2;
        private int _mapCode3;

        private CommandBinding _toggleDotMatMarginCmdBinding;
        private CommandBinding _coupleDotMatrixCmdBinding;
        private CommandBinding _previousCharCmdBinding;
        private CommandBinding _nextCharCmdBinding;
        private CommandBinding _charBackwardCmdBinding;
        private CommandBinding _charForwardCmdBinding;
        private CommandBinding _firstCharCmdBinding;
        private CommandBinding _lastCharCmdBinding;
        private CommandBinding _toggleDefaultTBCmdBinding;
        private CommandBinding _toggleFontTBCmdBinding;
        private CommandBinding _zoomIncCmdBinding;
        private CommandBinding _zoomDecCmdBinding;

        private MainWndBoundsVM _wndBounds;
        private StatusBarVM _statusBarVM;
        private UILanguageVM _langVM;

        private string _appTitle;
        private DotMatrixModel _dotMatrix1;
        private DotMatrixModel _dotMatrix2;
        private DotMatrixModel _dotMatrix3;
        private string _labelDotMatrix1;
        private String _labelDotMatrix2;
        private String _labelDotMatrix3;
        private bool _dotMatrixMarginEnabled;
        private bool _dotMatrixCoupled;
        private string _title;

        /// <summary>
        /// Null until the CharacterSet setter runs, which is why the navigation and margin
        /// can-execute handlers test it first.
        /// </summary>
        private Pelmeto.SXTools.Fonts.SXCharacterSet _characterSet;
        private ObservableCollection<string> _characterNames = new ObservableCollection<string>();
        /// <summary>
        /// -1 means no selection; the setter loads a group only for values of 0 or more.
        /// </summary>
        private int _selectedCharacterIndex = -1;
        private ObservableCollection<MruItemVM> _mruList = new ObservableCollection<MruItemVM>();
        private bool _characterSetModified;
        private GridLength _spaceWidth = new GridLength(SPACE_WIDTH);
        private bool _leftLabelsEnabledDotMatrix1 = true;
        private bool _leftLabelsEnabledDotMatrix2 = true;
        private bool _leftLabelsEnabledDotMatrix3 = true;

        private bool _connected;
        private bool _showDefaultTB = true;
        private bool _showFontTB = true;
        private int _defaultTBBand;
        private int _defaultTBBandIndex;
        /// <summary>
        /// The font toolbar starts on band 1 and the default toolbar on band 0, until
        /// LoadLayoutSettings overrides both.
        /// </summary>
        private int _fontTBBand = 1;
        private int _fontTBBandIndex;
        private int _testCmdParam = 1;
        /// <summary>
        /// Starts from the saved application setting.
        /// </summary>
        private bool _internalExport = Settings.Default.internalExport;

        /// <summary>
        /// Localized strings for this view model; only the charName entry is read, by
        /// UpdateCharacterNames.
        /// </summary>
        private static readonly ResourceManager _res = new ResourceManager("FontManager.Resources.LanguageResources.Local.MainWndVMRes", typeof(App).Assembly);

        #endregion

        #region Constructor(s)

        public MainWndVM()
        {
            _wndBounds = new MainWndBoundsVM();
            _statusBarVM = new StatusBarVM();
            _langVM = new UILanguageVM();

            // Start with 8 by 8 matrices so bindings have objects before a set is loaded; the
            // CharacterSet setter replaces them with matrices sized from the set header.
            DotMatrix1 = new DotMatrixModel(8, 8);
            DotMatrix2 = new DotMatrixModel(8, 8);
            DotMatrix3 = new DotMatrixModel(8, 8);

            // Labels use at least two upper-case hex digits, e.g. 0 gives 0x00 and 300 gives
            // 0x12C; ViewCharacterGroup rewrites them with the shown map codes.
            LabelDotMatrix1 = String.Format("0x{0:X2}", 0);
            LabelDotMatrix2 = String.Format("0x{0:X2}", 1);
            LabelDotMatrix3 = String.Format("0x{0:X2}", 2);

            DotMatrixMarginEnabled = false;

            // Each binding pairs a command with its execute and can-execute handlers; none of them
            // is active until AddCommandBindings adds it to an element.
            _toggleDotMatMarginCmdBinding = new CommandBinding(FontManagerCommands.ToggleDotMatrixMargin, HandleToggleDotMatMarginExecuted, HandleDotMatMarginCanExecute);
            _coupleDotMatrixCmdBinding = new CommandBinding(FontManagerCommands.CoupleDotMatrix, HandleCoupleDotMatrixExecuted, HandleCoupleDotMatrixCanExecute);
            _previousCharCmdBinding = new CommandBinding(FontManagerCommands.PreviousChar, HandlePreviousCharExecuted, HandlePreviousCharCanExecute);
            _nextCharCmdBinding = new CommandBinding(FontManagerCommands.NextChar, HandleNextCharExecuted, HandleNextCharCanExecute);
            _charBackwardCmdBinding = new CommandBinding(FontManagerCommands.CharBackward, HandleCharBackwardExecuted, HandleCharBackwardCanExecute);
            _charForwardCmdBinding = new CommandBinding(FontManagerCommands.CharForward, HandleCharForwardExecuted, HandleCharForwardCanExecute);
            _firstCharCmdBinding = new CommandBinding(FontManagerCommands.FirstChar, HandleFirstCharExecuted, HandleFirstCharCanExecute);
            _lastCharCmdBinding = new CommandBinding(FontManagerCommands.LastChar, HandleLastCharExecuted, HandleLastCharCanExecute);
            _toggleDefaultTBCmdBinding = new CommandBinding(FontManagerCommands.ToggleDefaultTB, HandleToggleDefaultTBExecuted, HandleToggleDefaultTBCanExecute);
            _toggleFontTBCmdBinding = new CommandBinding(FontManagerCommands.ToggleFontTB, HandleToggleFontTBExecuted, HandleToggleFontTBCanExecute);
            _zoomIncCmdBinding = new CommandBinding(FontManagerCommands.ZoomInc, HandleZoomIncExecuted, HandleZoomIncCanExecute);
            _zoomDecCmdBinding = new CommandBinding(FontManagerCommands.ZoomDec, HandleZoomDecExecuted, HandleZoomDecCanExecute);
        }

        /// <summary>
        /// Adds every binding created in the constructor, plus those of the language view model, so
        /// commands raised inside that element reach these handlers; a null element throws
        /// ArgumentNullException.
        /// </summary>
        public void AddCommandBindings(UIElement cmdBindingElement)
        {
            if (cmdBindingElement == null)
                throw new ArgumentNullException("cmdBindingElement");
            cmdBindingElement.CommandBindings.Add(_toggleDotMatMarginCmdBinding);
            cmdBindingElement.CommandBindings.Add(_coupleDotMatrixCmdBinding);
            cmdBindingElement.CommandBindings.Add(_previousCharCmdBinding);
            cmdBindingElement.CommandBindings.Add(_nextCharCmdBinding);
            cmdBindingElement.CommandBindings.Add(_charBackwardCmdBinding);
            cmdBindingElement.CommandBindings.Add(_charForwardCmdBinding);
            cmdBindingElement.CommandBindings.Add(_firstCharCmdBinding);
            cmdBindingElement.CommandBindings.Add(_lastCharCmdBinding);
            cmdBindingElement.CommandBindings.Add(_toggleDefaultTBCmdBinding);
            cmdBindingElement.CommandBindings.Add(_toggleFontTBCmdBinding);
            cmdBindingElement.CommandBindings.Add(_zoomIncCmdBinding);
            cmdBindingElement.CommandBindings.Add(_zoomDecCmdBinding);
            _langVM.AddCommandBindings(cmdBindingElement);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Method is called when main window is closing.
        /// Performs cleanup operations.
        /// </summary>
        public bool Closing()
        {
            // Saves the recent-file list, window bounds and toolbar layout, and always allows the
            // window to close.
            StoreMruList();
            WndBounds.Store();
            StoreLayoutSettings();
            return true;
        }

        /// <summary>
        /// Performs initialization.
        /// </summary>
        public void Init()
        {
            // LoadMruList replaces the MruList collection without raising PropertyChanged, so a
            // view bound to MruList before this call keeps the old collection.
            LoadMruList();
            LoadLayoutSettings();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Setting it rebuilds Title; it raises no change notification of its own.
        /// </summary>
        public String AppTitle
        {
            get { return _appTitle; }
            set
            {
                _appTitle = value;
                UpdateTitle();
            }
        }

        public StatusBarVM StatusBarVM
        {
            get { return _statusBarVM; }
        }

        /// <summary>
        /// Replacing a matrix doesn't move PropertyChanged handlers, so callers must unsubscribe
        /// from the old one and subscribe to the new one, as the CharacterSet setter does. Null is
        /// rejected, but only when it differs from the stored value.
        /// </summary>
        public DotMatrixModel DotMatrix1
        {
            get { return _dotMatrix1; }
            set
            {
                if (value != _dotMatrix1)
                {
                    if (value == null)
                        throw new ArgumentNullException();
                    _dotMatrix1 = value;
                    RaisePropertyChanged("DotMatrix1");
                }
            }
        }

        public DotMatrixModel DotMatrix2
        {
            get { return _dotMatrix2; }
            set
            {
                if (value != _dotMatrix2)
                {
                    if (value == null)
                        throw new ArgumentNullException();
                    _dotMatrix2 = value;
                    RaisePropertyChanged("DotMatrix2");
                }
            }
        }

        public DotMatrixModel DotMatrix3
        {
            get { return _dotMatrix3; }
            set
            {
                if (value != _dotMatrix3)
                {
                    if (value == null)
                        throw new ArgumentNullException();
                    _dotMatrix3 = value;
                    RaisePropertyChanged("DotMatrix3");
                }
            }
        }

        /// <summary>
        /// Holds the hex map-code text for DotMatrix1; null throws ArgumentNullException.
        /// </summary>
        public string LabelDotMatrix1
        {
            get { return _labelDotMatrix1; }
            set
            {
                if (value != _labelDotMatrix1)
                {
                    if (value == null)
                        throw new ArgumentNullException();
                    _labelDotMatrix1 = value;
                    RaisePropertyChanged("LabelDotMatrix1");
                }
            }
        }

        public String LabelDotMatrix2
        {
            get { return _labelDotMatrix2; }
            set
            {
                if (value != _labelDotMatrix2)
                {
                    if (value == null)
                        throw new ArgumentNullException();
                    _labelDotMatrix2 = value;
                    RaisePropertyChanged("LabelDotMatrix2");
                }
            }
        }

        public String LabelDotMatrix3
        {
            get { return _labelDotMatrix3; }
            set
            {
                if (value != _labelDotMatrix3)
                {
                    if (value == null)
                        throw new ArgumentNullException();
                    _labelDotMatrix3 = value;
                    RaisePropertyChanged("LabelDotMatrix3");
                }
            }
        }

        /// <summary>
        /// The margin toggle command applies this value to the border columns, so it must already
        /// hold the wanted state when that command runs.
        /// </summary>
        public bool DotMatrixMarginEnabled
        {
            get { return _dotMatrixMarginEnabled; }
            set
            {
                if (value != _dotMatrixMarginEnabled)
                {
                    _dotMatrixMarginEnabled = value;
                    RaisePropertyChanged("DotMatrixMarginEnabled");
                }
            }
        }

        /// <summary>
        /// The couple command applies this value as it stands when the command runs; the
        /// CharacterSet setter resets it to false.
        /// </summary>
        public bool DotMatrixCoupled
        {
            get { return _dotMatrixCoupled; }
            set
            {
                if (value != _dotMatrixCoupled)
                {
                    _dotMatrixCoupled = value;
                    RaisePropertyChanged("DotMatrixCoupled");
                }
            }
        }

        /// <summary>
        /// Composed by UpdateTitle from AppTitle, the font file name and the modified marker.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                if (value != _title)
                {
                    _title = value;
                    RaisePropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// One entry per map code from StartMapping to EndMapping, so an entry's position equals
        /// its map code minus StartMapping, which is the index SelectedCharacterIndex uses.
        /// </summary>
        public ObservableCollection<String> CharacterNames
        {
            get { return _characterNames; }
            private set { _characterNames = value; }
        }

        /// <summary>
        /// Setting the same value again does nothing, so reloading the current group needs the
        /// field cleared first, as the CharacterSet setter does. A non-negative index becomes a map
        /// code, e.g. index 5 with StartMapping 0x20 gives 0x25, and that group is loaded before
        /// PropertyChanged fires.
        /// </summary>
        public int SelectedCharacterIndex
        {
            get { return _selectedCharacterIndex; }
            set
            {
                if (value != _selectedCharacterIndex)
                {
                    _selectedCharacterIndex = value;
                    if (value >= 0)
                        ViewNewCharacterGroup(IndexToMapCode(_selectedCharacterIndex));
                    RaisePropertyChanged("SelectedCharacterIndex");
                }
            }
        }

        /// <summary>
        /// Newest entries sit at the end; the oldest, at index 0, is the one dropped when the list
        /// is full.
        /// </summary>
        public ObservableCollection<MruItemVM> MruList
        {
            get { return _mruList; }
        }

        /// <summary>
        /// CoupleDotMatrix switches it between Auto and a fixed width of SPACE_WIDTH pixels.
        /// </summary>
        public GridLength SpaceWidth
        {
            get { return _spaceWidth; }
            set
            {
                if (value != _spaceWidth)
                {
                    _spaceWidth = value;
                    RaisePropertyChanged("SpaceWidth");
                }
            }
        }

        /// <summary>
        /// DotMatrix1 keeps its left labels; no code in this class switches this flag off.
        /// </summary>
        public bool LeftLabelsEnabledDotMatrix1
        {
            get { return _leftLabelsEnabledDotMatrix1; }
            set
            {
                if (value != _leftLabelsEnabledDotMatrix1)
                {
                    _leftLabelsEnabledDotMatrix1 = value;
                    RaisePropertyChanged("LeftLabelsEnabledDotMatrix1");
                }
            }
        }

        /// <summary>
        /// CoupleDotMatrix clears this and the third matrix's flag together and restores both when
        /// uncoupling.
        /// </summary>
        public bool LeftLabelsEnabledDotMatrix2
        {
            get { return _leftLabelsEnabledDotMatrix2; }
            set
            {
                if (value != _leftLabelsEnabledDotMatrix2)
                {
                    _leftLabelsEnabledDotMatrix2 = value;
                    RaisePropertyChanged("LeftLabelsEnabledDotMatrix2");
                }
            }
        }

        public bool LeftLabelsEnabledDotMatrix3
        {
            get { return _leftLabelsEnabledDotMatrix3; }
            set
            {
                if (value != _leftLabelsEnabledDotMatrix3)
                {
                    _leftLabelsEnabledDotMatrix3 = value;
                    RaisePropertyChanged("LeftLabelsEnabledDotMatrix3");
                }
            }
        }

        /// <summary>
        /// Stored on Closing; the setter raises no change notification.
        /// </summary>
        public MainWndBoundsVM WndBounds
        {
            get { return _wndBounds; }
            set { _wndBounds = value; }
        }

        public bool Connected
        {
            get { return _connected; }
            set
            {
                if (value != _connected)
                {
                    _connected = value;
                    RaisePropertyChanged("Connected");
                }
            }
        }

        /// <summary>
        /// Flipped by the ToggleDefaultTB command, loaded by Init and saved by Closing.
        /// </summary>
        public bool ShowDefaultTB
        {
            get { return _showDefaultTB; }
            set
            {
                if (value != _showDefaultTB)
                {
                    _showDefaultTB = value;
                    RaisePropertyChanged("ShowDefaultTB");
                }
            }
        }

        public bool ShowFontTB
        {
            get { return _showFontTB; }
            set
            {
                if (value != _showFontTB)
                {
                    _showFontTB = value;
                    RaisePropertyChanged("ShowFontTB");
                }
            }
        }

        /// <summary>
        /// Band and band index are kept per toolbar and pass through LayoutSettings in Init and
        /// Closing.
        /// </summary>
        public int DefaultTBBand
        {
            get { return _defaultTBBand; }
            set
            {
                if (value != _defaultTBBand)
                {
                    _defaultTBBand = value;
                    RaisePropertyChanged("DefaultTBBand");
                }
            }
        }

        public int DefaultTBBandIndex
        {
            get { return _defaultTBBandIndex; }
            set
            {
                if (value != _defaultTBBandIndex)
                {
                    _defaultTBBandIndex = value;
                    RaisePropertyChanged("DefaultTBBandIndex");
                }
            }
        }

        public int FontTBBand
        {
            get { return _fontTBBand; }

            set
            {
                if (value != _fontTBBand)
                {
                    _fontTBBand = value;
                    RaisePropertyChanged("FontTBBand");
                }
            }
        }

        public int FontTBBandIndex
        {
            get { return _fontTBBandIndex; }
            set
            {
                if (value != _fontTBBandIndex)
                {
                    _fontTBBandIndex = value;
                    RaisePropertyChanged("FontTBBandIndex");
                }
            }
        }

        /// <summary>
        /// Property to allow entry of a command parameter on the main window.
        /// </summary>
        public int TestCmdParam
        {
            get { return _testCmdParam; }
            set
            {
                if (value != _testCmdParam)
                {
                    _testCmdParam = value;
                    RaisePropertyChanged("TestCmdParam");
                }
            }
        }

        public bool InternalExport
        {
            get { return _internalExport; }
            set
            {
                if (value != _internalExport)
                {
                    _internalExport = value;
                    RaisePropertyChanged("InternalExport");
                }
            }
        }

        /// <summary>
        /// Provides the UILanguageVM instance.
        /// </summary>
        public UILanguageVM LangVM
        {
            get { return _langVM; }
        }

        #endregion

        #region Command Event Handler

        /// <summary>
        /// Margins and coupling are offered only for monospaced sets, and never while no set is
        /// loaded.
        /// </summary>
        private void HandleDotMatMarginCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = _characterSet != null && _characterSet.Spacing == FontSpacing.Mono;
        }

        /// <summary>
        /// The flag isn't flipped here; the border columns are enabled or disabled to match its
        /// current value.
        /// </summary>
        private void HandleToggleDotMatMarginExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            EnableMargin(DotMatrixMarginEnabled);
        }

        private void HandleCoupleDotMatrixCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = _characterSet != null && _characterSet.Spacing == FontSpacing.Mono;
        }

        /// <summary>
        /// Applies DotMatrixCoupled as it now stands, setting labels and the gap width.
        /// </summary>
        private void HandleCoupleDotMatrixExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CoupleDotMatrix(DotMatrixCoupled);
        }

        /// <summary>
        /// Disabled on the first map code even though the neighbour matrices wrap around: only the
        /// displays wrap, not these commands.
        /// </summary>
        private void HandlePreviousCharCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (_characterSet == null) ? false : _mapCode2 != _characterSet.StartMapping;
        }

        private void HandlePreviousCharExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // _mapCode2 is the current character; its predecessor is turned back into a list
            // index, and setting that index reloads the group.
            int prevMapCode = GetPrevMapCode(_mapCode2);
            SelectedCharacterIndex = MapCodeToIndex(prevMapCode);
        }

        private void HandleNextCharCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Disabled at EndMapping, so GetNextMapCode's wrap to StartMapping is never reached
            // through this command.
            e.CanExecute = (_characterSet == null) ? false : _mapCode2 != _characterSet.EndMapping;
        }

        private void HandleNextCharExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            int nextMapCode = GetNextMapCode(_mapCode2);
            SelectedCharacterIndex = MapCodeToIndex(nextMapCode);
        }

        private void HandleCharBackwardCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (_characterSet == null) ? false : _mapCode2 != _characterSet.StartMapping;
        }

        /// <summary>
        /// Relies on the can-execute handler having found a set. Example: current 0x25 with
        /// StartMapping 0x20 gives 0x25 - 10 = 0x1B, which is clamped to 0x20.
        /// </summary>
        private void HandleCharBackwardExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            int charStepBackwardMapCode = _mapCode2 - MRU_LIST_MAX;
            if (charStepBackwardMapCode < _characterSet.StartMapping)
                charStepBackwardMapCode = _characterSet.StartMapping;
            SelectedCharacterIndex = MapCodeToIndex(charStepBackwardMapCode);
        }

        private void HandleCharForwardCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (_characterSet == null) ? false : _mapCode2 != _characterSet.EndMapping;
        }

        /// <summary>
        /// Example: current 0x7A with EndMapping 0x7F gives 0x84, which is clamped to 0x7F.
        /// </summary>
        private void HandleCharForwardExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            int charStepForwardMapCode = _mapCode2 + MRU_LIST_MAX;
            if (charStepForwardMapCode > _characterSet.EndMapping)
                charStepForwardMapCode = _characterSet.EndMapping;
            SelectedCharacterIndex = MapCodeToIndex(charStepForwardMapCode);
        }

        private void HandleFirstCharCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (_characterSet == null) ? false : _mapCode2 != _characterSet.StartMapping;
        }

        /// <summary>
        /// StartMapping always converts to index 0.
        /// </summary>
        private void HandleFirstCharExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            int firstMapCode = _characterSet.StartMapping;
            SelectedCharacterIndex = MapCodeToIndex(firstMapCode);
        }

        private void HandleLastCharCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (_characterSet == null) ? false : _mapCode2 != _characterSet.EndMapping;
        }

        /// <summary>
        /// EndMapping converts to the last index, EndMapping - StartMapping.
        /// </summary>
        private void HandleLastCharExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            int lastMapCode = _characterSet.EndMapping;
            SelectedCharacterIndex = MapCodeToIndex(lastMapCode);
        }

        /// <summary>
        /// The toolbar toggles are always available.
        /// </summary>
        private void HandleToggleDefaultTBCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void HandleToggleDefaultTBExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ShowDefaultTB = !ShowDefaultTB;
        }

        private void HandleToggleFontTBCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void HandleToggleFontTBExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ShowFontTB = !ShowFontTB;
        }

        private void HandleZoomIncCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only while one more tick stays below ZoomMaximum: with maximum 400 and tick
            // 25 it is enabled below 375, so 370 steps to 395.
            e.CanExecute = _statusBarVM.ZoomEnabled && _statusBarVM.Zoom < (_statusBarVM.ZoomMaximum - _statusBarVM.ZoomTickFrequency);
        }

        private void HandleZoomIncExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            _statusBarVM.Zoom += _statusBarVM.ZoomTickFrequency;
        }

        private void HandleZoomDecCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Mirror of zooming in: with minimum 25 and tick 25 it is enabled only above 50, so
            // the result stays above ZoomMinimum.
            e.CanExecute = _statusBarVM.ZoomEnabled && _statusBarVM.Zoom > (_statusBarVM.ZoomMinimum + _statusBarVM.ZoomTickFrequency);
        }

        private void HandleZoomDecExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            _statusBarVM.Zoom -= _statusBarVM.ZoomTickFrequency;
        }

        #endregion

        #region Interface SXCharsetHandler

        /// <summary>
        /// Reading flushes any edited matrices into the set first and marks it modified, so a
        /// caller reading the set sees edits still held in the matrices.
        /// </summary>
        public Pelmeto.SXTools.Fonts.SXCharacterSet CharacterSet
        {
            get
            {
                if (CheckDotMatrixGroupModified())
                {
                    UpdateCharacterGroup();
                    CharacterSetModified = true;
                }
                return _characterSet;
            }
            set
            {
                // A null set is rejected. Pending edits in the current matrices are not written to
                // the old set before it is replaced.
                if (value == null)
                    throw new ArgumentNullException();

                _characterSet = value;

                // Every newly assigned set starts uncoupled, with the gap and left labels
                // restored.
                DotMatrixCoupled = false;
                CoupleDotMatrix(DotMatrixCoupled);

                int x = _characterSet.Header.xPixel;
                int y = _characterSet.Header.yPixel;
                // Handlers come off the old matrices before they are replaced and go onto the new
                // ones only after the margin and modified state are set, so setting up the new set
                // doesn't mark it modified.
                RegisterDotMatrixPropertyChanged(false);
                DotMatrix1 = new DotMatrixModel(x, y);
                DotMatrix2 = new DotMatrixModel(x, y);
                DotMatrix3 = new DotMatrixModel(x, y);
                // Margins are enabled for any spacing other than Mono and disabled for monospaced
                // sets, where the margin command can toggle them later.
                DotMatrixMarginEnabled = _characterSet.Spacing != FontSpacing.Mono;
                EnableMargin(DotMatrixMarginEnabled);
                CharacterSetModified = false;
                RegisterDotMatrixPropertyChanged(true);
                // The name list is filled before the index is set, so index 0 refers to an
                // existing entry.
                UpdateCharacterNames();
                // Index 0 is the set's StartMapping and loads the first group of three characters.
                // The index is cleared first so the group loads even if 0 was already selected.
                _selectedCharacterIndex = -1;
                SelectedCharacterIndex = 0;
            }
        }

        private string _fontFileName = String.Empty;
        /// <summary>
        /// Setting the name retitles the window and records the path in the recent-file list.
        /// </summary>
        public string FontFileName { get { return _fontFileName; } set { _fontFileName = value; UpdateTitle(); UpdateMruList(); } }

        /// <summary>
        /// Always retitles, even when the value is unchanged; no PropertyChanged is raised for this
        /// property.
        /// </summary>
        public bool CharacterSetModified
        {
            get { return _characterSetModified; }
            set
            {
                _characterSetModified = value;
                UpdateTitle();
            }
        }

        /// <summary>
        /// Always the middle matrix, which shows _mapCode2.
        /// </summary>
        public DotMatrixModel CurrentMatrix
        {
            get { return DotMatrix2; }
        }

        /// <summary>
        /// These header accessors read _characterSet with no null check, so they need a loaded set.
        /// </summary>
        public int StartMapping
        {
            get { return _characterSet.Header.startMapping; }
        }

        public int EndMapping
        {
            get { return _characterSet.Header.endMapping; }
        }

        public int CurrentMapCode
        {
            get { return _mapCode2; }
        }

        public int XPixel
        {
            get { return _characterSet.Header.xPixel; }
        }

        public int YPixel
        {
            get { return _characterSet.Header.yPixel; }
        }

        public bool Monospaced
        {
            get { return _characterSet.Spacing == FontSpacing.Mono; }
        }

        /// <summary>
        /// Writes straight into the set without touching the matrices or the modified flag;
        /// UpdateCharacterView reloads the shown group afterwards.
        /// </summary>
        public void SetCharacter(bool[][] charMat, int mapCode)
        {
            _characterSet.SetCharacter(charMat, mapCode);
        }

        public bool[][] GetCharacter(int mapCode)
        {
            // Flushes matrix edits first so the returned character includes what is on screen.
            if (CheckDotMatrixGroupModified())
            {
                UpdateCharacterGroup();
                CharacterSetModified = true;
            }
            return _characterSet.GetCharacter(mapCode);
        }

        #endregion

        #region Interface IDotMatrixEdit

        /// <summary>
        /// Reloads the three matrices from the set around the current code, overwriting any
        /// unflushed edits in them; unlike ViewNewCharacterGroup it keeps the PropertyChanged
        /// handlers attached.
        /// </summary>
        public void UpdateCharacterView()
        {
            ViewCharacterGroup(_mapCode2);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Example: with xPixel 8, LeftBorder 1 and RightBorder 2 this covers column 0 and columns
        /// 6 and 7, in all three matrices.
        /// </summary>
        private void EnableMargin(bool enable)
        {
            for (int x = 0; x < _characterSet.LeftBorder; x++)
            {
                DotMatrixHelper.EnableColumn(enable, DotMatrix1, x);
                DotMatrixHelper.EnableColumn(enable, DotMatrix2, x);
                DotMatrixHelper.EnableColumn(enable, DotMatrix3, x);
            }

            for (int x = _characterSet.Header.xPixel - _characterSet.RightBorder; x < _characterSet.Header.xPixel; x++)
            {
                DotMatrixHelper.EnableColumn(enable, DotMatrix1, x);
                DotMatrixHelper.EnableColumn(enable, DotMatrix2, x);
                DotMatrixHelper.EnableColumn(enable, DotMatrix3, x);
            }
        }

        /// <summary>
        /// Coupled hides the left labels of the second and third matrix and lets the gap size
        /// itself; uncoupled restores both.
        /// </summary>
        private void CoupleDotMatrix(bool couple)
        {
            if (couple)
            {
                LeftLabelsEnabledDotMatrix2 = false;
                LeftLabelsEnabledDotMatrix3 = false;
                SpaceWidth = GridLength.Auto;
            }
            else
            {
                LeftLabelsEnabledDotMatrix2 = true;
                LeftLabelsEnabledDotMatrix3 = true;
                SpaceWidth = new GridLength(SPACE_WIDTH);
            }
        }

        /// <summary>
        /// Rows of the set's character are indexed [y][x] while the matrix is indexed [x, y], hence
        /// the swapped indices; the loops follow the character array's lengths, so the matrix must
        /// be at least that large.
        /// </summary>
        private void ViewCharacter(DotMatrixModel dotMatrix, int mapCode)
        {
            if (dotMatrix == null)
                throw new ArgumentNullException("dotMatrix");

            bool[][] bMatrix = _characterSet.GetCharacterReference(mapCode);
            for (int y = 0; y < bMatrix.Length; y++)
            {
                for (int x = 0; x < bMatrix[y].Length; x++)
                {
                    dotMatrix[x, y].SwitchedOn = bMatrix[y][x];
                }
            }
        }

        /// <summary>
        /// Updates the sx character set for a sx map code with the contents of a dot matrix.
        /// </summary>
        /// <param name="dotMatrix"></param>
        /// <param name="mapCode"></param>
        private void UpdateCharacter(DotMatrixModel dotMatrix, int mapCode)
        {
            // Reverse of ViewCharacter: each dot's SwitchedOn is copied into the array
            // GetCharacterReference returns, using the same swapped indexing.
            if (dotMatrix == null)
                throw new ArgumentNullException("dotMatrix");

            bool[][] bMatrix = _characterSet.GetCharacterReference(mapCode);
            for (int y = 0; y < bMatrix.Length; y++)
            {
                for (int x = 0; x < bMatrix[y].Length; x++)
                {
                    bMatrix[y][x] = dotMatrix[x, y].SwitchedOn;
                }
            }
        }

        /// <summary>
        /// Example: with codes 0x20 to 0x7F, selecting 0x20 shows 0x7F, 0x20 and 0x21.
        /// </summary>
        private void ViewCharacterGroup(int mapCode)
        {
            _mapCode1 = GetPrevMapCode(mapCode);
            _mapCode2 = mapCode;
            _mapCode3 = GetNextMapCode(mapCode);

            ViewCharacter(DotMatrix1, _mapCode1);
            ViewCharacter(DotMatrix2, _mapCode2);
            ViewCharacter(DotMatrix3, _mapCode3);

            LabelDotMatrix1 = String.Format("0x{0:X2}", _mapCode1);
            LabelDotMatrix2 = String.Format("0x{0:X2}", _mapCode2);
            LabelDotMatrix3 = String.Format("0x{0:X2}", _mapCode3);

            // Cleared last, so the freshly loaded group counts as unedited.
            ResetDotMatrixGroupModified();
        }

        /// <summary>
        /// All three matrices are written back, not just the edited one, then their flags are
        /// cleared so the next check finds no pending edits.
        /// </summary>
        private void UpdateCharacterGroup()
        {
            UpdateCharacter(DotMatrix1, _mapCode1);
            UpdateCharacter(DotMatrix2, _mapCode2);
            UpdateCharacter(DotMatrix3, _mapCode3);
            ResetDotMatrixGroupModified();
        }

        private void ViewNewCharacterGroup(int mapCode)
        {
            // Handlers are detached during the flush and reload, so flag changes made while
            // refilling the matrices don't mark the set modified.
            RegisterDotMatrixPropertyChanged(false);
            // Must run before ViewCharacterGroup, which moves _mapCode1..3 to the new group;
            // flushing afterwards would write the edits to the wrong codes.
            if (CheckDotMatrixGroupModified())
            {
                CharacterSetModified = true;
                UpdateCharacterGroup();
            }
            // Note: performs update of _mapCode1..3
            ViewCharacterGroup(mapCode);
            RegisterDotMatrixPropertyChanged(true);
        }

        /// <summary>
        /// Codes outside StartMapping..EndMapping throw. Example: with codes 0x20 to 0x7F, 0x7F
        /// wraps to 0x20.
        /// </summary>
        private int GetNextMapCode(int mapCode)
        {
            if (mapCode < _characterSet.StartMapping || mapCode > _characterSet.EndMapping)
                throw new ArgumentOutOfRangeException("mapCode");

            // Increase mapCode - cyle on characters
            if (++mapCode <= _characterSet.EndMapping)
                return mapCode;
            return _characterSet.StartMapping;
        }

        /// <summary>
        /// Codes outside the range throw. Example: with codes 0x20 to 0x7F, 0x20 wraps to 0x7F.
        /// </summary>
        private int GetPrevMapCode(int mapCode)
        {
            if (mapCode < _characterSet.StartMapping || mapCode > _characterSet.EndMapping)
                throw new ArgumentOutOfRangeException("mapCode");

            // Decrease mapCode - cyle on characters
            if (--mapCode >= _characterSet.StartMapping)
                return mapCode;
            return _characterSet.EndMapping;
        }

        /// <summary>
        /// No range check; index 0 is StartMapping, matching the one-entry-per-code layout of
        /// CharacterNames.
        /// </summary>
        private int IndexToMapCode(int index)
        {
            return _characterSet.StartMapping + index;
        }

        private int MapCodeToIndex(int mapCode)
        {
            return mapCode - _characterSet.StartMapping;
        }

        /// <summary>
        /// True when any of the three matrices reports an edit since its flag was last cleared.
        /// </summary>
        private bool CheckDotMatrixGroupModified()
        {
            return (DotMatrix1.Modified || DotMatrix2.Modified || DotMatrix3.Modified);
        }

        private void ResetDotMatrixGroupModified()
        {
            DotMatrix1.Modified = false;
            DotMatrix2.Modified = false;
            DotMatrix3.Modified = false;
        }

        private void UpdateCharacterNames()
        {
            String charNameTxt = _res.GetString("charName");
            CharacterNames.Clear();
            for (int i = _characterSet.StartMapping; i <= _characterSet.EndMapping; i++)
            {
                // Both placeholders read the same argument, so code 65 gives the charName text
                // followed by 65 0x41.
                String charName = String.Format(charNameTxt + " {0} 0x{0:X2}", i);
                CharacterNames.Add(charName);
            }
        }

        /// <summary>
        /// Calls must be paired, since subscribing twice would run the handler twice for each
        /// change.
        /// </summary>
        private void RegisterDotMatrixPropertyChanged(bool register)
        {
            if (DotMatrix1 != null)
            {
                if (register)
                    DotMatrix1.PropertyChanged += HandleDotMatrixPropertyChanged;
                else
                    DotMatrix1.PropertyChanged -= HandleDotMatrixPropertyChanged;
            }

            if (DotMatrix2 != null)
            {
                if (register)
                    DotMatrix2.PropertyChanged += HandleDotMatrixPropertyChanged;
                else
                    DotMatrix2.PropertyChanged -= HandleDotMatrixPropertyChanged;
            }

            if (DotMatrix3 != null)
            {
                if (register)
                    DotMatrix3.PropertyChanged += HandleDotMatrixPropertyChanged;
                else
                    DotMatrix3.PropertyChanged -= HandleDotMatrixPropertyChanged;
            }
        }

        /// <summary>
        /// Only a Modified flag turning true marks the set; a flag reset to false leaves
        /// CharacterSetModified as it is, so the asterisk stays until that property is set false.
        /// </summary>
        private void HandleDotMatrixPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DotMatrixModel dotMatrix = sender as DotMatrixModel;

            switch (e.PropertyName)
            {
                case "Modified":
                    if (dotMatrix.Modified)
                        CharacterSetModified = true;
                    break;
            }
        }

        /// <summary>
        /// Example: AppTitle Editor, file fonts\a.fnt and unsaved edits give Editor - a.fnt *. An
        /// empty file name shows the fontUnknown resource text instead.
        /// </summary>
        private void UpdateTitle()
        {
            String title = AppTitle + " - ";
            String filePath;

            if (FontFileName == String.Empty)
                filePath = App.Resx.GetString("fontUnknown");
            else
                filePath = System.IO.Path.GetFileName(FontFileName);
            String modified = (CharacterSetModified) ? " *" : String.Empty;
            title = title + filePath + modified;
            Title = title;
        }

        private void UpdateMruList()
        {
            // Paths are compared exactly, so an already listed file keeps its place and is not
            // moved to the end.
            foreach (MruItemVM mruItemVM in _mruList)
            {
                if (mruItemVM.FilePath == FontFileName)
                    return;
            }

            // With ten entries present, the oldest at index 0 is removed before the new one is
            // appended.
            if (_mruList.Count >= MRU_LIST_MAX)
                _mruList.RemoveAt(0);

            MruItemVM newItem = new MruItemVM();
            newItem.Text = FontFileName;
            newItem.FilePath = FontFileName;
            newItem.Command = FontManagerCommands.LoadMruItem;
            // The path serves as both label and command parameter, so LoadMruItem receives the
            // path.
            newItem.CmdParameter = newItem.FilePath;

            _mruList.Add(newItem);
        }

        private bool StoreMruList()
        {
            // Returns the storage's result; Closing ignores it.
            MruListStorage mruStorage = new MruListStorage();
            return mruStorage.Store(_mruList.ToArray<MruItemVM>());
        }

        private bool LoadMruList()
        {
            MruListStorage mruStorage = new MruListStorage();
            MruItemVM[] mruItems;
            // Commands are not taken from storage but reattached to each loaded item. On failure
            // the current list is kept and false is returned, which Init ignores.
            if (mruStorage.Load(out mruItems))
            {
                foreach (MruItemVM mruItem in mruItems)
                {
                    mruItem.Command = FontManagerCommands.LoadMruItem;
                    mruItem.CmdParameter = mruItem.FilePath;
                }
                _mruList = new ObservableCollection<MruItemVM>(mruItems);
                return true;
            }

            return false;
        }

        private void LoadLayoutSettings()
        {
            // Loading goes through the property setters, so bound toolbars are notified of each
            // value.
            LayoutSettings layoutSettings = new LayoutSettings();
            ShowDefaultTB = layoutSettings.ShowDefaultTB;
            ShowFontTB = layoutSettings.ShowFontTB;
            DefaultTBBand = layoutSettings.DefaultTBBand;
            DefaultTBBandIndex = layoutSettings.DefaultTBBandIndex;
            FontTBBand = layoutSettings.FontTBBand;
            FontTBBandIndex = layoutSettings.FontTBBandIndex;
        }

        private void StoreLayoutSettings()
        {
            LayoutSettings layoutSettings = new LayoutSettings()
            {
                ShowDefaultTB = ShowDefaultTB,
                ShowFontTB = ShowFontTB,
                DefaultTBBand = DefaultTBBand,
                DefaultTBBandIndex = DefaultTBBandIndex,
                FontTBBand = FontTBBand,
                FontTBBandIndex = FontTBBandIndex
            };
            // Persists the same six values that LoadLayoutSettings reads back.
            layoutSettings.Save();
        }

        #endregion
    }
}
