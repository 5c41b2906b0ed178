/*
 * Holds the values and choice lists that a communication settings dialog binds to: serial port
 * parameters, TCP address and port, and a device address. The StopBitsName, ParityName and
 * HandshakeName classes pair each serial enum value with display text, so a list can show the text
 * while binding the value. Only some properties raise change notifications through ViewModelBase;
 * the auto-properties and range arrays raise none. Setting any of the three DevAdrLen flags to
 * true fixes the upper device-address bound and clamps the current address to it.
 */
using System.Collections.Generic;
using System.IO.Ports;
using FontManager.ViewModel;

namespace FontManager.Dialogs.Data
{
	public class StopBitsName
	{
		public StopBits Value { get; set; }
		public string Name { get; set; }
	}

	public class ParityName
	{
		public Parity Value { get; set; }
		public string Name { get; set; }
	}

	public class HandshakeName
	{
		public Handshake Value { get; set; }
		public string Name { get; set; }
	}

	class CommunicationSettingsData : ViewModelBase
	{
		//--- Attributes ---//

		#region Attributes

		private bool _serialCom;
		private bool _tcpCom;
		private bool _devAdrEnabled;

		private int[] _baudRateRange;
		private string[] _comPortRange;		
		private int _deviceAdr;
		private int _minDevAdr;
		private int _maxDevAdr;
		private bool _devAdrLen1;
		private bool _devAdrLen2;
		private bool _devAdrLen3;

		#endregion
		//--- Constructors ---//

		#region Constructors

		public CommunicationSettingsData()
		{
			// The three enum lists start empty so callers can add entries directly; the array
			// ranges stay null until they are assigned.
			StopBitsRange = new List<StopBitsName>();
			ParityRange = new List<ParityName>();
			HandshakeRange = new List<HandshakeName>();
		}

		#endregion
		//--- Properties ---//

		#region Properties

		#region Public


		public bool SerialCom
		{
			get { return _serialCom; }
			set 
			{ 
				// Assigning an equal value returns early, so bindings get no redundant
				// notification.
				if (value == _serialCom)
					return;
				_serialCom = value;
				RaisePropertyChanged ("SerialCom");
			}
		}

		public bool TcpCom
		{
			get { return _tcpCom; }
			set 
			{ 
				if (value == _tcpCom)
					return;
				_tcpCom = value;
				RaisePropertyChanged ("TcpCom");
			}
		}

		public int DeviceAdr
		{
			get { return _deviceAdr; }
			set 
			{ 
				if (value == _deviceAdr)
					return;
				_deviceAdr = value;
				RaisePropertyChanged ("DeviceAdr");
			}
		}

		public bool DevAdrEnabled
		{
			get { return _devAdrEnabled; }
			set 
			{
				if (_devAdrEnabled == value)
					return;
				_devAdrEnabled = value;
				RaisePropertyChanged ("DevAdrEnabled");
			}
		}

		public int MinDevAdr
		{
			get { return _minDevAdr; }
			set 
			{
				if (_minDevAdr == value)
					return;
				_minDevAdr = value;
				RaisePropertyChanged ("MinDevAdr");
			}
		}

		public int MaxDevAdr
		{
			get { return _maxDevAdr; }
			set 
			{
				if (_maxDevAdr == value)
					return;
				_maxDevAdr = value;
				RaisePropertyChanged ("MaxDevAdr");
			}
		}

		public int Baudrate { get; set; }

		public int[] BaudRateRange
		{
			get { return _baudRateRange; }
			set
			{
				_baudRateRange = value;
			}
		}

		public string ComPort { get; set; }

		public string[] ComPortRange
		{
			get { return _comPortRange; }
			set
			{
				_comPortRange = value;
			}
		}

		public string IpAdr { get; set; }

		public int TcpPort { get; set; }

		public int MinTcpPort { get; set; }

		public int MaxTcpPort { get; set; }

		public bool DevAdrLen1
		{
			get { return _devAdrLen1; }
			set
			{
				// The flag is stored even when false, but only true changes the range, so clearing
				// a flag leaves MaxDevAdr unchanged.
				_devAdrLen1 = value;
				if (_devAdrLen1)
				{
					MaxDevAdr = 9;
					// This has to run after MaxDevAdr is updated, because the clamp compares
					// against the new bound.
					AdaptDevAdr();
				}
			}
		}

		public bool DevAdrLen2
		{
			get { return _devAdrLen2; }
			set
			{
				_devAdrLen2 = value;
				if (_devAdrLen2)
				{
					MaxDevAdr = 99;
					AdaptDevAdr();
				}
			}
		}

		public bool DevAdrLen3
		{
			get { return _devAdrLen3; }
			set
			{
				_devAdrLen3 = value;
				if (_devAdrLen3)
				{
					MaxDevAdr = 999;
					AdaptDevAdr();
				}
			}
		}

		public List<StopBitsName> StopBitsRange { get; set; }

		public StopBits StopBits { get; set; }

		public List<ParityName> ParityRange { get; set; }

		public Parity Parity { get; set; }

		public List<HandshakeName> HandshakeRange { get; set; }

		public Handshake Handshake { get; set; }

		public int[] DataBitsRange { get; set; }

		public int DataBits { get; set; }

		#endregion
		
		#endregion
		//--- Methods ---//

		void AdaptDevAdr()
		{
			// Clamps only from above. With MaxDevAdr 9 and DeviceAdr 42, DeviceAdr becomes 9, and
			// a value below MinDevAdr is left alone.
			if (DeviceAdr > MaxDevAdr)
				DeviceAdr = MaxDevAdr;
		}
		
	}
}
