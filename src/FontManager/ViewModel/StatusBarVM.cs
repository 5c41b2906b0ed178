/*
 * Status-bar state: a zoom factor with slider limits and its percentage text, plus connection
 * details taken from communication settings. Changing Zoom refreshes ZoomText right away, so
 * bindings to both stay in step. UpdateComInfo first blanks every connection field and then fills
 * only those that belong to the active mode.
 */
using System;
using FontManager.Components.Storage;

namespace FontManager.ViewModel
{
    public class StatusBarVM : ViewModelBase
    {
        #region Constructors
        
        public StatusBarVM()
        {
            // Without this call ZoomText would keep its initial empty string until Zoom first
            // changes; with the default zoom of 1.0 it starts as "100 %".
            UpdateZoomText();
        }

        #endregion

        #region Public properties

        public double Zoom
        {
            get { return _zoom; }
            set
            {
                if (value == _zoom) { return; }
                _zoom = value;
                RaisePropertyChanged("Zoom");
                // Runs after the Zoom notification, and it raises its own ZoomText notification
                // only if the truncated text actually differs.
                UpdateZoomText();
            }
        }

        public bool ZoomEnabled
        {
            get { return _zoomEnabled; }
            set
            {
                if (value == _zoomEnabled) { return; }
                _zoomEnabled = value;
                RaisePropertyChanged("ZoomEnabled");
            }
        }

        public double ZoomTickFrequency
        {
            get { return _zoomTickFrequency; }
            set
            {
                if (value == _zoomTickFrequency) { return; }
                _zoomTickFrequency = value;
                RaisePropertyChanged("ZoomTickFrequency");
            }
        }

        public double ZoomMinimum
        {
            get { return _zoomMinimum; }
            set
            {
                if (value == _zoomMinimum) { return; }
                _zoomMinimum = value;
                RaisePropertyChanged("ZoomMinimum");
            }
        }

        public double ZoomMaximum
        {
            get { return _zoomMaximum; }
            set
            {
                if (value == _zoomMaximum) { return; }
                _zoomMaximum = value;
                RaisePropertyChanged("ZoomMaximum");
            }
        }

        public string ZoomText
        {
            get { return _zoomText; }
            private set 
            {
                if (value == _zoomText) { return; }
                _zoomText = value;
                RaisePropertyChanged("ZoomText");
            }
        }

        /// <summary>
        /// The setter stores the value and rebuilds ZoomText. It raises no notification for this
        /// property.
        /// </summary>
        public int ZoomDecPlace
        {
            get { return _zoomDecPlace; }
            set
            {
                _zoomDecPlace = value;
                UpdateZoomText();
            }
        }

        private void UpdateZoomText()
        {
            // Zoom is a factor, and the cast truncates toward zero instead of rounding: 1.256
            // gives 125.6 and so "125 %", and 0.5 gives "50 %".
            var t = Zoom * 100;
            var txt = (int) t; 
            ZoomText = txt+" %";  
        }

        public string DeviceAdr
        {
            get { return _devAdr; }
            set
            {
                if (value == _devAdr) { return; }
                _devAdr = value;
                RaisePropertyChanged("DeviceAdr");
            }
        }

        public string ComPort
        {
            get { return _comPort; }
            set
            {
                if (value == _comPort) { return; }
                _comPort = value;
                RaisePropertyChanged("ComPort");
            }
        }

        public string BaudRate
        {
            get { return _baudRate; }
            set
            {
                if (value == _baudRate) { return; }
                _baudRate = value;
                RaisePropertyChanged("BaudRate");
            }
        }

        public string IpAdr
        {
            get { return _ipAdr; }
            set
            {
                if (value == _ipAdr) { return; }
                _ipAdr = value;
                RaisePropertyChanged("IpAdr");
            }
        }

        public string TcpPort
        {
            get { return _tcpPort; }
            set
            {
                if (value == _tcpPort) { return; }
                _tcpPort = value;
                RaisePropertyChanged("TcpPort");
            }
        }

        public string Comment
        {
            get { return _comment; }
            set
            {
                if (value == _comment) { return; }
                _comment = value;
                RaisePropertyChanged("Comment");
            }
        }

        #endregion

        #region Public methods

        public void UpdateComInfo(CommunicationSettings comSettings)
        {
            // Throws ArgumentNullException for null settings, before any field is cleared.
            if (comSettings == null)
            {
                throw new ArgumentNullException("comSettings");
            }

            // Clearing first keeps the other mode's fields from lingering. For example, after a
            // COM setup is followed by a TCP one, BaudRate and ComPort are left empty. A mode that
            // is neither COM nor TCP/IP leaves every field empty.
            ClearComInfo();

            if(comSettings.CommunicationMode == CommunicationMode.ComPort)
            {
                Comment = "COM";
                BaudRate = comSettings.Baudrate.ToString();
                ComPort = comSettings.ComPort;
                DeviceAdr = GetDevAdr(comSettings);
            }else if(comSettings.CommunicationMode == CommunicationMode.TcpIp)
            {
                Comment = "TCP";
                IpAdr = comSettings.IpAdr;
                TcpPort = comSettings.TcpPort.ToString();
                DeviceAdr = GetDevAdr(comSettings);
            }
        }

        #endregion

        #region Private methods

        private void ClearComInfo()
        {
            // Fields that are still null do change to "" here, so the first call raises a
            // notification for each one.
            Comment = "";
            BaudRate = "";
            ComPort = "";
            DeviceAdr = "";
            IpAdr = "";
            TcpPort = "";
        }

        /// <summary>
        /// Returns an empty string when the device address is disabled; otherwise it pads the
        /// address with zeros to the configured width.
        /// </summary>
        private string GetDevAdr(CommunicationSettings comSettings)
        {
            if (comSettings.DevAdrEnabled)
            {
                // The doubled braces yield literal braces, so 3 digits build the format "{0:D3}",
                // and address 7 then prints as "007".
                string format = string.Format("{{0:D{0}}}", comSettings.DevAdrDigits); 
                return string.Format(format, comSettings.DeviceAdr);
            }
            return "";
        }
        
        #endregion

        #region Member variables

        private string _devAdr;
        private string _comPort;
        private string _baudRate;
        private string _ipAdr;
        private string _tcpPort;
        private string _comment;
        private double _zoom = 1.0;
        private bool _zoomEnabled = true;
        /// <summary>
        /// The defaults let the zoom range from 0.5 to 9, which shows as 50 % to 900 %, with ticks
        /// 0.1 apart, which shows as 10 %.
        /// </summary>
        private double _zoomTickFrequency = 1.0/10;
        private double _zoomMinimum = 1.0/2;
        private double _zoomMaximum = 9;
        private string _zoomText = "";
        private int _zoomDecPlace = 1; 

        #endregion
    }
}
