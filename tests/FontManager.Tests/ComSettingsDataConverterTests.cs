using System.IO.Ports;
using FontManager.Components.Storage;
using FontManager.Dialogs.Data;
using Xunit;

namespace FontManager.Tests
{
    public class ComSettingsDataConverterTests
    {
        [Theory]
        // Digit count, its address limit, and the device address 500 held to that limit.
        [InlineData(CommunicationMode.ComPort, 1, 9, 9)]
        [InlineData(CommunicationMode.TcpIp, 2, 99, 99)]
        [InlineData(CommunicationMode.ComPort, 3, 999, 500)]
        public void SettingsGoToTheDialogDataAndBack(CommunicationMode mode, int digits, int maxAdr, int deviceAdr)
        {
            // Every value differs from CommunicationSettings' defaults; nothing is saved.
            CommunicationSettings settings = new CommunicationSettings
            {
                CommunicationMode = mode, ComPort = "COM7", Baudrate = 57600, StopBits = StopBits.Two,
                Parity = Parity.Even, Handshake = Handshake.RequestToSend, DataBits = 7, IpAdr = "127.0.0.2",
                TcpPort = 9100, DevAdrEnabled = true, DeviceAdr = 500, DevAdrDigits = digits
            };
            ComSettingsDataConverter converter = new ComSettingsDataConverter();

            CommunicationSettingsData data = converter.ToComSettingsData(settings);
            Assert.Equal(mode == CommunicationMode.ComPort, data.SerialCom);
            Assert.Equal(mode == CommunicationMode.TcpIp, data.TcpCom);
            Assert.Equal(new[] { digits == 1, digits == 2, digits == 3 }, new[] { data.DevAdrLen1, data.DevAdrLen2, data.DevAdrLen3 });
            Assert.Equal(maxAdr, data.MaxDevAdr);
            Assert.Equal(deviceAdr, data.DeviceAdr);

            CommunicationSettings back = new CommunicationSettings();
            converter.ToComSettings(data, back);
            Assert.Equal(
                new object[] { mode, "COM7", 57600, StopBits.Two, Parity.Even, Handshake.RequestToSend, 7, "127.0.0.2", 9100, true, deviceAdr, digits },
                new object[] { back.CommunicationMode, back.ComPort, back.Baudrate, back.StopBits, back.Parity, back.Handshake, back.DataBits, back.IpAdr, back.TcpPort, back.DevAdrEnabled, back.DeviceAdr, back.DevAdrDigits });
        }
    }
}
