using System;
using System.ComponentModel;
using System.Windows;
using FontManager.CmdHandler;
using FontManager.Communication;
using FontManager.Components.Storage;
using FontManager.Components.SXCharSet;
using FontManager.Dialogs;
using FontManager.ViewModel;

namespace FontManager
{
    /// <summary>
    /// The main window: creates the view model, the communication and the command handlers and
    /// joins them.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Members

        private readonly MainWndVM _mainWndVM;
        private readonly CommunicationSettings _comSettings;
        private readonly CommunicationHandler _comHandler;

        private readonly FontFileCmdHandler _fontFileCmdHandler;
        private readonly EditDotMatrixCmdHandler _editDotMatrixCmdHandler;
        private readonly EditSXCharSetCmdHandler _editSXCharSetCmdHandler;
        private readonly ExportSXCharSetCmdHandler _exportSXCharSetCmdHandler;
        private readonly PrintCmdHandler _printCmdHandler;
        private readonly ComCmdHandler _comCmdHandler;
        private readonly ExitCmdHandler _exitCmdHandler;

        #endregion

        #region Constructor

        public MainWindow()
        {
            // Init replaces the MRU collection, so it runs before the view binds to it.
            _mainWndVM = new MainWndVM { AppTitle = App.Resx.GetString("appName") };
            _mainWndVM.Init();

            InitializeComponent();
            DataContext = _mainWndVM;
            _mainWndVM.AddCommandBindings(this);

            // The channel is set before any command asks IsConnected, which throws without one.
            _comSettings = new CommunicationSettings();
            _comHandler = new CommunicationHandler();
            _comHandler.ConnectionStateChanged += HandleConnectionStateChanged;
            _comHandler.ComChannel = new ComChannelFactory().GetComChannel(_comSettings);
            _mainWndVM.StatusBarVM.UpdateComInfo(_comSettings);

            _fontFileCmdHandler = new FontFileCmdHandler { SXCharSetHandler = _mainWndVM };
            _fontFileCmdHandler.AddCommandBindings(this);

            _editDotMatrixCmdHandler = new EditDotMatrixCmdHandler { DotMatrixEdit = _mainWndVM };
            _editDotMatrixCmdHandler.AddCommandBindings(this);

            _editSXCharSetCmdHandler = new EditSXCharSetCmdHandler { SXCharSetEdit = _mainWndVM };
            _editSXCharSetCmdHandler.AddCommandBindings(this);

            _exportSXCharSetCmdHandler = new ExportSXCharSetCmdHandler { SXCharSetHandler = _mainWndVM };
            _exportSXCharSetCmdHandler.AddCommandBindings(this);

            _printCmdHandler = new PrintCmdHandler { SXCharSetHandler = _mainWndVM };
            _printCmdHandler.AddCommandBindings(this);

            _comCmdHandler = new ComCmdHandler
            {
                ComHandler = _comHandler,
                SXCharsetHandler = _mainWndVM,
                ComSettings = _comSettings
            };
            _comCmdHandler.ComSettingsChanged += HandleComSettingsChanged;
            _comCmdHandler.AddCommandBindings(this);

            _exitCmdHandler = new ExitCmdHandler();
            _exitCmdHandler.AddCommandBindings(this);

            // A blank set of the wizard's starting size, so that nothing the window enables meets
            // a null set.
            _mainWndVM.CharacterSet = SXCharacterSetGenerator.AcalaCharset5x7();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Opens the font given on the command line with /o.
        /// </summary>
        private void HandleLoaded(object sender, RoutedEventArgs e)
        {
            _fontFileCmdHandler.LoadCmdLineFont();
        }

        /// <summary>
        /// Stores the MRU list, the window bounds and the layout; a false result keeps the window
        /// open.
        /// </summary>
        private void HandleClosing(object sender, CancelEventArgs e)
        {
            if (!_mainWndVM.Closing())
                e.Cancel = true;
        }

        /// <summary>
        /// Raised on the channel's or a worker thread too, so the state is read on the UI thread.
        /// </summary>
        private void HandleConnectionStateChanged(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => _mainWndVM.Connected = _comHandler.IsConnected));
        }

        /// <summary>
        /// The settings dialog has changed the settings in place and built a new channel.
        /// </summary>
        private void HandleComSettingsChanged(object sender, EventArgs e)
        {
            _mainWndVM.StatusBarVM.UpdateComInfo(_comSettings);
        }

        private void HandleInfoClick(object sender, RoutedEventArgs e)
        {
            new InfoDlg { Owner = this }.ShowDialog();
        }

        #endregion
    }
}
