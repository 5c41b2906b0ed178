/*
 * Edits the communication settings held in a CommunicationSettingsData passed as DataContext. COM
 * port and baud rate are picked through the default collection views of their range lists, while
 * the advanced serial and device-address options go to child dialogs that work on the same data
 * object. Window_Loaded caches the data and points both views at the stored values, and OK reads
 * the current items back, filling gaps with fallbacks. A network test pings the stored IP address
 * and reports the outcome with localized messages.
 */
#region Using

using System;
using System.Resources;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Input;
using DispManager.Communication;
using FontManager.Dialogs.Data;

#endregion //Using

namespace FontManager.Dialogs
{
    public partial class CommunicationSettingsDlg : Window
    {
        #region Attributes

        /// <summary>
        /// Supplies the localized test messages; it is shared by all instances and loaded from the
        /// application assembly.
        /// </summary>
        static private ResourceManager _res = new ResourceManager(
            "FontManager.Resources.LanguageResources.Local.CommunicationSettingsDlgRes",
            typeof(App).Assembly);

        /// <summary>
        /// Set in Window_Loaded and read by every handler afterwards, so it is the same object the
        /// caller and the child dialogs see.
        /// </summary>
        private CommunicationSettingsData _data;

        #endregion //Attributes

        #region Constructors
        public CommunicationSettingsDlg()
        {
            InitializeComponent();
        }
        #endregion //Constructors

        #region Properties
        public bool EnableCancelBtn
        {
            get
            {
                return true;
            }
        }
        #endregion //Properties

        #region EventHandlers
        /// <summary>
        /// main resources are loaded, after this used collections.
        /// Set selected items to current values.
        /// </summary>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // display the dialog with the 'initial' data
            _data = (CommunicationSettingsData)base.DataContext;

            // The direct cast requires the DataContext to be a CommunicationSettingsData; the
            // stored port and rate become the views' current items.
            ICollectionView myCV1 = CollectionViewSource.GetDefaultView(_data.ComPortRange);
            myCV1.MoveCurrentTo(_data.ComPort);

            ICollectionView myCV2 = CollectionViewSource.GetDefaultView( _data.BaudRateRange);
            myCV2.MoveCurrentTo(_data.Baudrate);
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
            // If no baud rate is current, the stored one is kept.
            ICollectionView myCV = CollectionViewSource.GetDefaultView(_data.BaudRateRange);
            
            if (myCV.CurrentItem != null)
                _data.Baudrate = (Int32) myCV.CurrentItem;

            myCV = CollectionViewSource.GetDefaultView(_data.ComPortRange);
            String comPortStr = myCV.CurrentItem as string;
            if (null == comPortStr)
            {
                // With no current port, the first listed port is taken; for example, a range of
                // COM1 and COM3 gives COM1.
                myCV.MoveCurrentToFirst();
                comPortStr = myCV.CurrentItem as string;
            }
            if(null == comPortStr)
            {
                // This is reached only when no port could be taken from the range, so the stored
                // port is never set to null.
                comPortStr = "COM77";
            }

            _data.ComPort = comPortStr;
                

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
            this.DialogResult = false;
        }
        #endregion //CommandHanlders

        #region Button Event Handler

        void btnAdrAdvanced_Click(object sender, RoutedEventArgs e)
        {
            // The child dialog edits _data itself, and its result is not checked here.
            DevAdrAdvDlg devAdrAdvDlg = 
                new DevAdrAdvDlg()
                    {
                        Owner = this,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                        DataContext = _data
                    };
            devAdrAdvDlg.ShowDialog();

        }
        void btnComPortAdvanced_Click(object sender, RoutedEventArgs e)
        {
            // These defaults are what the child's Default button restores; the child writes into
            // _data only on its own OK.
            ComPortAdvDlg comPortAdvDlg =
                new ComPortAdvDlg()
                {
                    Owner = this,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    DataContext = _data,
                    DefaultDataBits = 8,
                    DefaultHandshake = System.IO.Ports.Handshake.None,
                    DefaultParity = System.IO.Ports.Parity.None,
                    DefaultStopBits = System.IO.Ports.StopBits.One
                };
            comPortAdvDlg.ShowDialog();
        }


        void btnNetTest_Click(object sender, RoutedEventArgs e)
        {

            // Test net connection
            NetConnectionTester netTester = new NetConnectionTester(_data.IpAdr);

            // The result only chooses which resource message and icon are shown; the caption comes
            // from App.Resx.
            if (netTester.DoPingEx(4))
            {
                MessageBox.Show(_res.GetString("msgNetTestOK"), App.Resx.GetString("appName"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show(_res.GetString("msgNetTestErr"), App.Resx.GetString("appName"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
  
        } 
        #endregion
    }
}
