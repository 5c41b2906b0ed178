/*
 * Maps between the stored CommunicationSettings and the settings dialog's
 * CommunicationSettingsData. ToComSettingsData copies each value and adds the choice lists and
 * limits the dialog shows, and ToComSettings writes the edited values back into the passed
 * settings object. The flag pairs for the mode and for the address digits are the parts that are
 * converted rather than copied.
 */
using System.Collections.Generic;
using System.IO.Ports;
using FontManager.Components.Storage;

namespace FontManager.Dialogs.Data
{
	/// <summary>
	/// Copies the communication settings into the data of the settings dialog, with the ranges
	/// the dialog offers, and back.
	/// </summary>
	internal class ComSettingsDataConverter
	{
		#region Attributes

		/// <summary>
		/// These are fixed choice lists offered by the dialog; a stored Baudrate or DataBits value
		/// outside them is still copied across unchanged.
		/// </summary>
		private static readonly int[] BaudRates = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
		private static readonly int[] DataBits = { 5, 6, 7, 8 };

		#endregion
		//--- Methods ---//

		#region Public

		public CommunicationSettingsData ToComSettingsData(CommunicationSettings settings)
		{
			CommunicationSettingsData data = new CommunicationSettingsData();
			// Only ComPort sets SerialCom and only TcpIp sets TcpCom; any other mode leaves both
			// false.
			data.SerialCom = (settings.CommunicationMode == CommunicationMode.ComPort);
			data.TcpCom = (settings.CommunicationMode == CommunicationMode.TcpIp);

			// This lists the serial ports present now, so a saved ComPort that is no longer
			// attached is not in the range.
			data.ComPortRange = SerialPort.GetPortNames();
			data.ComPort = settings.ComPort;
			data.BaudRateRange = BaudRates;
			data.Baudrate = settings.Baudrate;
			data.StopBitsRange = new List<StopBitsName>
			{
				new StopBitsName { Value = StopBits.One, Name = "1" },
				new StopBitsName { Value = StopBits.OnePointFive, Name = "1.5" },
				new StopBitsName { Value = StopBits.Two, Name = "2" }
			};
			data.StopBits = settings.StopBits;
			data.ParityRange = new List<ParityName>
			{
				new ParityName { Value = Parity.None, Name = "None" },
				new ParityName { Value = Parity.Odd, Name = "Odd" },
				new ParityName { Value = Parity.Even, Name = "Even" },
				new ParityName { Value = Parity.Mark, Name = "Mark" },
				new ParityName { Value = Parity.Space, Name = "Space" }
			};
			data.Parity = settings.Parity;
			data.HandshakeRange = new List<HandshakeName>
			{
				new HandshakeName { Value = Handshake.None, Name = "None" },
				new HandshakeName { Value = Handshake.XOnXOff, Name = "XOn/XOff" },
				new HandshakeName { Value = Handshake.RequestToSend, Name = "RTS/CTS" },
				new HandshakeName { Value = Handshake.RequestToSendXOnXOff, Name = "RTS/CTS + XOn/XOff" }
			};
			data.Handshake = settings.Handshake;
			data.DataBitsRange = DataBits;
			data.DataBits = settings.DataBits;

			data.IpAdr = settings.IpAdr;
			data.TcpPort = settings.TcpPort;
			// TCP port limits run from 1 to 65535; port 0 is excluded.
			data.MinTcpPort = 1;
			data.MaxTcpPort = ushort.MaxValue;

			data.DevAdrEnabled = settings.DevAdrEnabled;
			data.MinDevAdr = 0;
			data.DeviceAdr = settings.DeviceAdr;
			// the digit flag sets the address limit
			data.DevAdrLen1 = (settings.DevAdrDigits == 1);
			// A DevAdrDigits value outside 1 to 3 leaves all three flags false.
			data.DevAdrLen2 = (settings.DevAdrDigits == 2);
			data.DevAdrLen3 = (settings.DevAdrDigits == 3);
			return data;
		}

		public void ToComSettings(CommunicationSettingsData data, CommunicationSettings settings)
		{
			// SerialCom alone decides the mode, so data with both flags false is written back as
			// TcpIp.
			settings.CommunicationMode = data.SerialCom ? CommunicationMode.ComPort : CommunicationMode.TcpIp;
			settings.ComPort = data.ComPort;
			settings.Baudrate = data.Baudrate;
			settings.StopBits = data.StopBits;
			settings.Parity = data.Parity;
			settings.Handshake = data.Handshake;
			settings.DataBits = data.DataBits;
			settings.IpAdr = data.IpAdr;
			settings.TcpPort = data.TcpPort;
			settings.DevAdrEnabled = data.DevAdrEnabled;
			settings.DeviceAdr = data.DeviceAdr;
			// the address limit of the chosen flag gives the digit count: 9, 99 or 999
			settings.DevAdrDigits = data.MaxDevAdr.ToString().Length;
		}

		#endregion
	}
}
