/*
 * Lets the user choose parity, data bits, stop bits and handshake for a serial port, working on
 * the CommunicationSettingsData given as DataContext. On load, each stored value becomes the
 * current item of the default collection view over its range list. On OK, those current items are
 * read back and written into the data object. The Default button only moves the current items to
 * the Default* values the caller sets, so nothing reaches the data until OK.
 */
using System;
using System.Windows;
using System.IO.Ports;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Controls;
using FontManager.Dialogs.Data;


namespace FontManager.Dialogs
{
    public partial class ComPortAdvDlg : Window
    {
        #region Constructors
        public ComPortAdvDlg()
        {
            InitializeComponent();
        }
        #endregion //Constructors

        #region Properties
        /// <summary>
        /// Always true here; RequestCharHeightDlg returns false from its property of the same name.
        /// </summary>
        public bool EnableCancelBtn
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// These are the values the Default button applies. CommunicationSettingsDlg sets them when
        /// it creates this dialog: no parity, 8 data bits, one stop bit, no handshake.
        /// </summary>
        public Parity DefaultParity { get; set; }
        public int DefaultDataBits { get; set; }
        public StopBits DefaultStopBits { get; set; }
        public Handshake DefaultHandshake { get; set; }
        #endregion //Properties

        #region EventHandlers
        /// <summary>
        /// main resources are loaded, after this used collections.
        /// Set selected items to current values.
        /// </summary>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // display the dialog with the 'initial' data
            CommunicationSettingsData myData = this.DataContext as CommunicationSettingsData;
            // DataContext must hold a CommunicationSettingsData before Loaded. Each setter moves
            // one range's default view to the entry for the stored value, and the parity,
            // stop-bits and handshake setters throw if the value has no entry.
            SetCurrentStopBits(myData.StopBits);
            SetCurrentHandshake(myData.Handshake);
            SetCurrentParity(myData.Parity);
            SetCurrentDataBits(myData.DataBits);


        }
        #endregion //EventHandlers

        #region CommandHanlders

        /// <summary>
        ///  CommandBinding for Ok Button
        /// </summary>
        void HandleOkCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        void HandleOkCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CommunicationSettingsData myData = this.DataContext as CommunicationSettingsData;
            // WPF keeps one default view per collection, so this is the same view the Set* methods
            // moved, and its CurrentItem is the selection being committed.
            ICollectionView myCV = CollectionViewSource.GetDefaultView(myData.StopBitsRange);

            // The range items pair a name with a value, and only Value is written back; for
            // example, an entry whose Value is StopBits.One sets StopBits to One.
            myData.StopBits = ((StopBitsName)myCV.CurrentItem).Value;

            myCV = CollectionViewSource.GetDefaultView(myData.HandshakeRange);
            myData.Handshake = ((HandshakeName)myCV.CurrentItem).Value;


            myCV = CollectionViewSource.GetDefaultView(myData.ParityRange);
            myData.Parity = ((ParityName)myCV.CurrentItem).Value;

   
            myCV = CollectionViewSource.GetDefaultView(myData.DataBitsRange);
            // The data-bits range holds plain ints, so the current item is unboxed directly.
            myData.DataBits = (int)myCV.CurrentItem;


            // Setting DialogResult closes the dialog opened with ShowDialog and makes that call
            // return true.
            this.DialogResult = true;

        }
        /// <summary>
        ///  CommandBinding for Cancel Button
        /// </summary>
        void HandleCancelCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        void HandleCancelCommandExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Only the result is set; this code writes nothing to the data object on cancel.
            this.DialogResult = false;
        }
        #endregion //CommandHanlders

        #region Button Event Handler
        /// <summary>
        /// Setzt die aktuell ausgewählten Werte auf Standard.
        /// </summary>
        void btnDefault_Click(object sender, RoutedEventArgs e)
        {
            // This moves the selections only; the data object changes only if OK follows.
            this.SetCurrentParity(this.DefaultParity);
            this.SetCurrentDataBits(this.DefaultDataBits);
            this.SetCurrentStopBits(this.DefaultStopBits);
            this.SetCurrentHandshake(this.DefaultHandshake);
        }
        #endregion //Button Event Handler

        #region Private Methods
        private void SetCurrentParity(Parity curParity)
        {
            CommunicationSettingsData data = this.DataContext as CommunicationSettingsData;
            ICollectionView myCV = CollectionViewSource.GetDefaultView(data.ParityRange);
            // Only Value of this probe is compared; its Name plays no part.
            ParityName parityNameToFind = new ParityName { Value = curParity, Name = "" };
            // Find returns the first entry whose Value equals the requested parity, or null when
            // the range has none, and the check below turns that into an exception.
            ParityName curParityName = 
                data.ParityRange.Find(parityName => parityName.Value == parityNameToFind.Value);
            if (null == curParityName)
            {
                throw new InvalidOperationException("curParityNameName == null");
            }

            myCV.MoveCurrentTo(curParityName);
        }
        private void SetCurrentDataBits(int curDataBits)
        {
            CommunicationSettingsData data = this.DataContext as CommunicationSettingsData;
            ICollectionView myCV = CollectionViewSource.GetDefaultView(data.DataBitsRange);
            // The int is matched by value equality; unlike the other setters, there is no presence
            // check before moving.
            myCV.MoveCurrentTo(curDataBits);
        }
        private void SetCurrentStopBits(StopBits curStopBits)
        {
            CommunicationSettingsData data = this.DataContext as CommunicationSettingsData;
            ICollectionView myCV = CollectionViewSource.GetDefaultView(data.StopBitsRange);
            StopBitsName stopBitsNameToFind = new StopBitsName { Value = curStopBits, Name = "" };
            StopBitsName curStopBitsName =
                data.StopBitsRange.Find(stopBitsName => stopBitsName.Value == stopBitsNameToFind.Value);
            if (null == curStopBitsName)
            {
                throw new InvalidOperationException("curStopBitsName == null");
            }
            myCV.MoveCurrentTo(curStopBitsName);
        }
        private void SetCurrentHandshake(Handshake curHandshake)
        {
            CommunicationSettingsData data = this.DataContext as CommunicationSettingsData;
            ICollectionView myCV = CollectionViewSource.GetDefaultView(data.HandshakeRange);
            HandshakeName handshakeNameToFind = new HandshakeName { Value = curHandshake, Name = "" };
            HandshakeName curHandshakeName =
                data.HandshakeRange.Find(handshakeName => handshakeName.Value == handshakeNameToFind.Value);
            if (null == curHandshakeName)
            {
                throw new InvalidOperationException("curHandshakeNameName == null");
            }
            myCV.MoveCurrentTo(curHandshakeName);
        }
        #endregion //Private Methods
    }
}
