/*
 * Holds user-scoped serial-port and TCP connection parameters through ApplicationSettingsBase.
 * Each property reads and writes the settings indexer under its own name and casts the value to
 * its type. When no stored value exists, the DefaultSettingValue string is converted to that type.
 * Changes persist only after Save is called on the instance.
 */
using System.Configuration;
using System.IO.Ports;

namespace FontManager.Components.Storage
{
    public class CommunicationSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// The default "TcpIp" must be a member name of CommunicationMode, or the conversion fails.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("TcpIp")]
        public CommunicationMode CommunicationMode
        {
            get { return ((CommunicationMode)(this["CommunicationMode"])); }
            set { this["CommunicationMode"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("COM1")]
        public string ComPort
        {
            get { return ((string)(this["ComPort"])); }
            set { this["ComPort"] = value; }
        }

        /// <summary>
        /// Serial defaults taken together: COM1 at 9600 baud, 8 data bits, one stop bit, no parity
        /// and XOnXOff handshake, using the System.IO.Ports enum types.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("9600")]
        public int Baudrate
        {
            get { return ((int)(this["Baudrate"])); }
            set { this["Baudrate"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("XOnXOff")]
        public Handshake Handshake
        {
            get { return ((Handshake)(this["Handshake"])); }
            set { this["Handshake"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("8")]
        public int DataBits
        {
            get { return ((int)(this["DataBits"])); }
            set { this["DataBits"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("One")]
        public StopBits StopBits
        {
            get { return ((StopBits)(this["StopBits"])); }
            set { this["StopBits"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("None")]
        public Parity Parity
        {
            get { return ((Parity)(this["Parity"])); }
            set { this["Parity"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("127.0.0.1")]
        public string IpAdr
        {
            get { return ((string)(this["IpAdr"])); }
            set { this["IpAdr"] = value; }
        }

        /// <summary>
        /// TCP port number, defaulting to 8000; it is stored as a plain int with no range check
        /// here.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("8000")]
        public int TcpPort
        {
            get { return ((int)(this["TcpPort"])); }
            set { this["TcpPort"] = value; }
        }

        /// <summary>
        /// Device addressing is off by default, and DeviceAdr and DevAdrDigits default to 1 and 2.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("false")]
        public bool DevAdrEnabled
        {
            get { return ((bool)(this["DevAdrEnabled"])); }
            set { this["DevAdrEnabled"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("1")]
        public int DeviceAdr
        {
            get { return ((int)(this["DeviceAdr"])); }
            set { this["DeviceAdr"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("2")]
        public int DevAdrDigits
        {
            get { return ((int)(this["DevAdrDigits"])); }
            set { this["DevAdrDigits"] = value; }
        }
    }
}
