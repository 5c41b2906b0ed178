// Stand-in for the display controller, a device these machines lack. It is not the device's
// firmware: it keeps the fonts sent to it in memory and answers the font query with them, speaking
// the font protocol of SXFontComProtocolEx over TCP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DisplayStub
{
    /// <summary>
    /// Accepts connections and handles the font commands: [address]$S4 or $S3 followed by the font
    /// as two hex digits a byte, and [address]$R4 or $R3 followed by CR LF, answered with the font
    /// kept for that height (3 half, 4 full) in the same form, or with nothing.
    /// </summary>
    public class DisplayController : IDisposable
    {
        private const int HEADER_BYTES = 7;

        private readonly TcpListener _listener;
        private readonly Dictionary<char, string> _fonts = new Dictionary<char, string>();
        private readonly List<TcpClient> _clients = new List<TcpClient>();

        public DisplayController(int port, TextWriter log)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            Log = log;
        }

        /// <summary>
        /// Where each command is printed.
        /// </summary>
        public TextWriter Log { get; private set; }

        /// <summary>
        /// The port listened on, also when 0 let the system choose it.
        /// </summary>
        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            _listener.Start();
            new Thread(AcceptClients) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
            lock (_clients)
            {
                foreach (TcpClient client in _clients)
                    client.Close();
            }
        }

        private void AcceptClients()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    lock (_clients)
                        _clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // the listener was stopped
            }
        }

        private void Serve(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            byte[] buffer = new byte[4096];
            string pending = "";
            try
            {
                int count;
                while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending += Encoding.ASCII.GetString(buffer, 0, count);
                    pending = HandleCommands(pending, stream);
                }
            }
            catch (IOException)
            {
                // the connection was closed
            }
            catch (ObjectDisposedException)
            {
            }
            client.Close();
        }

        /// <summary>
        /// Handles every complete command in the received text and returns the rest.
        /// </summary>
        private string HandleCommands(string text, NetworkStream stream)
        {
            while (true)
            {
                int cmd = text.IndexOf('$');
                if ((cmd < 0) || (text.Length < cmd + 3))
                    return text;

                string address = text.Substring(0, cmd);
                char command = text[cmd + 1];
                char height = text[cmd + 2];
                int dataStart = cmd + 3;
                if (command == 'S')
                {
                    if (text.Length < dataStart + 2 * HEADER_BYTES)
                        return text;
                    int hexLength = 2 * FontBytes(text.Substring(dataStart, 2 * HEADER_BYTES));
                    if (text.Length < dataStart + hexLength)
                        return text;
                    lock (_fonts)
                        _fonts[height] = text.Substring(dataStart, hexLength);
                    WriteLog("$S{0} address '{1}': kept {2} font, {3} bytes", height, address, HeightName(height), hexLength / 2);
                    text = text.Substring(dataStart + hexLength);
                }
                else if (command == 'R')
                {
                    if (text.Length < dataStart + 2)
                        return text;
                    string font;
                    lock (_fonts)
                        _fonts.TryGetValue(height, out font);
                    if (font == null)
                    {
                        WriteLog("$R{0} address '{1}': no {2} font kept, no answer", height, address, HeightName(height));
                    }
                    else
                    {
                        byte[] answer = Encoding.ASCII.GetBytes(font);
                        stream.Write(answer, 0, answer.Length);
                        WriteLog("$R{0} address '{1}': sent {2} font, {3} bytes", height, address, HeightName(height), font.Length / 2);
                    }
                    text = text.Substring(dataStart + 2);
                }
                else
                {
                    // not a command: skip the '$'
                    text = text.Substring(cmd + 1);
                }
            }
        }

        /// <summary>
        /// The font's size in bytes from its header: UInt16 character count (little-endian), then
        /// xPixel, yPixel, start, end and the mono flag, one byte each.
        /// </summary>
        private static int FontBytes(string headerHex)
        {
            byte[] header = new byte[HEADER_BYTES];
            for (int i = 0; i < HEADER_BYTES; i++)
                header[i] = Convert.ToByte(headerHex.Substring(2 * i, 2), 16);

            int charCount = header[0] | (header[1] << 8);
            int xPixel = header[2];
            int yPixel = header[3];
            return HEADER_BYTES + charCount * xPixel * ((yPixel <= 8) ? 1 : 2) + charCount;
        }

        private static string HeightName(char height)
        {
            return (height == '3') ? "half" : "full";
        }

        private void WriteLog(string format, params object[] args)
        {
            lock (Log)
                Log.WriteLine(format, args);
        }
    }
}
