using System;
using System.IO;
using System.Threading;
using DispManager.Communication;
using DisplayStub;
using Pelmeto.SXTools.Fonts;
using Xunit;

namespace FontManager.Tests
{
    /// <summary>
    /// Sends fonts to the stand-in display and reads them back through the protocol, the job
    /// dispatcher and the TCP channel, joined as CommunicationHandler joins them.
    /// </summary>
    public class FontTransferTests : IDisposable
    {
        private readonly StringWriter _log = new StringWriter();
        private readonly DisplayController _display;
        private readonly TcpCom _tcpCom;

        public FontTransferTests()
        {
            _display = new DisplayController(0, _log);
            _display.Start();
            _tcpCom = new TcpCom { Port = _display.Port };
            Assert.True(_tcpCom.Connect(), _tcpCom.ConnectError);
        }

        public void Dispose()
        {
            _tcpCom.Dispose();
            _display.Dispose();
        }

        [Theory]
        [InlineData(8, 16, FontSpacing.Mono)]
        [InlineData(6, 8, FontSpacing.Proprotional)]
        public void SentFontComesBackEqual(int xPixel, int yPixel, FontSpacing spacing)
        {
            SXCharacterSet font = new SXCharacterSet();
            font.Create(xPixel, yPixel, 0x20, 0x2F, spacing);
            bool[][] glyph = font.CreateCharacterMatrix(yPixel, xPixel);
            glyph[0][1] = glyph[yPixel - 1][2] = glyph[3][3] = true;
            font.SetCharacter(glyph, 0x21);

            Assert.Equal(TransferResult.Success, Run(new SXFontComProtocolEx { TransferMode = TransferMode.Send, CharacterSet = font }, 1024).Result);
            SXFontComProtocolEx receive = new SXFontComProtocolEx { RxFontMode = font.Height };
            Assert.Equal(TransferResult.Success, Run(receive, 0).Result);

            SXCharacterSet received = receive.CharacterSet;
            Assert.Equal(font.Header.xPixel, received.Header.xPixel);
            Assert.Equal(font.Header.yPixel, received.Header.yPixel);
            Assert.Equal(font.StartMapping, received.StartMapping);
            Assert.Equal(font.EndMapping, received.EndMapping);
            Assert.Equal(font.Spacing, received.Spacing);
            for (int code = font.StartMapping; code <= font.EndMapping; code++)
                Assert.Equal(font.GetCharacter(code), received.GetCharacter(code));
            Assert.Contains("kept " + (yPixel > 8 ? "full" : "half") + " font", _log.ToString());

            // The received set can be sent on as it is.
            receive.TransferMode = TransferMode.Send;
            Assert.Equal(TransferResult.Success, Run(receive, 1024).Result);
        }

        [Fact]
        public void FailingReadHandlerClosesTheChannel()
        {
            SXCharacterSet font = new SXCharacterSet();
            font.Create(6, 8, 0x20, 0x21, FontSpacing.Mono);
            Run(new SXFontComProtocolEx { TransferMode = TransferMode.Send, CharacterSet = font }, 0);
            ManualResetEvent closed = new ManualResetEvent(false);
            _tcpCom.ClosedByRemoteStation += (s, e) => closed.Set();
            _tcpCom.RxData += (s, e) => { throw new InvalidOperationException(); };
            byte[] query = System.Text.Encoding.ASCII.GetBytes("$R3\r\n");
            _tcpCom.TransmitAsync(query, 0, query.Length);

            Assert.True(closed.WaitOne(2000));
            Assert.False(_tcpCom.IsConnected);
        }

        [Fact]
        public void ReceiveOfAHeightWithoutFontTimesOut()
        {
            SXFontComProtocolEx receive = new SXFontComProtocolEx { RxFontMode = FontHeight.Half, ResponseToutms = 300 };

            Assert.Equal(TransferResult.ToutErr, Run(receive, 0).Result);
        }

        [Fact]
        public void AbortDuringReceiveEndsExtAborted()
        {
            SXFontComProtocolEx receive = new SXFontComProtocolEx { RxFontMode = FontHeight.Full };
            receive.SetComChannels(new[] { new ComJobDispatcher(_tcpCom) });
            ManualResetEvent finished = new ManualResetEvent(false);
            receive.Finished += (s, e) => finished.Set();
            receive.Start();
            Thread.Sleep(100);
            receive.Abort();

            Assert.True(finished.WaitOne(2000));
            Assert.Equal(TransferResult.ExtAborted, receive.Result);
        }

        [Fact]
        public void AddressReachesTheDisplayBeforeTheCommand()
        {
            Run(new SXFontComProtocolEx { Address = "07", RxFontMode = FontHeight.Full, ResponseToutms = 100 }, 0);

            Assert.Contains("$R4 address '07'", _log.ToString());
        }

        [Fact]
        public void ConnectToAClosedPortFails()
        {
            int port = _display.Port;
            _display.Dispose();
            TcpCom tcpCom = new TcpCom { Port = port };

            Assert.False(tcpCom.Connect());
            Assert.NotEqual(string.Empty, tcpCom.ConnectError);
        }

        private IComProtocolEx Run(SXFontComProtocolEx protocol, int packetSize)
        {
            protocol.PacketSize = packetSize;
            protocol.SetComChannels(new[] { new ComJobDispatcher(_tcpCom) });
            ManualResetEvent finished = new ManualResetEvent(false);
            protocol.Finished += (s, e) => finished.Set();
            protocol.Start();
            Assert.True(finished.WaitOne(10000));
            return protocol;
        }
    }
}
