/*
 * Implements a communication channel over a TCP connection. Connect opens the socket and starts a
 * read loop: each completed read appends its bytes to a locked list, raises RxData and starts the
 * next read, while a zero-byte read or an error closes the channel and raises
 * ClosedByRemoteStation. Writes go out through BeginWrite and report their outcome through Eot.
 * Read takes and clears the received bytes, and Close releases stream and client so that Connect
 * can succeed again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace DispManager.Communication
{
    internal class TcpCom : IDisposable, IComChannel
    {
        /// <summary>
        /// Used until HostName and Port are set.
        /// </summary>
        private const int DEF_PORT = 8000;
        private const string DEF_HOST_NAME = "127.0.0.1";

        // To detect redundant calls
        private bool _disposed;
        private TcpClient _tcpClient;
        private NetworkStream _netStream;
        /// <summary>
        /// The last write started; TransmitAsync waits on it so that writes never overlap.
        /// </summary>
        private IAsyncResult _arWriteAsync;
        /// <summary>
        /// Sized from ReadBuffSize at Connect and shared by every read of the loop.
        /// </summary>
        private byte[] _rxBuffer;
        private bool _isBusy;
        private List<byte> _rxData = new List<byte>();
        private object _syncRxData = new object();
        private string _hostName = DEF_HOST_NAME;
        private int _port = DEF_PORT;
        private int _readBuffSize = 1024;
        private string _connectError = "";

        public TcpCom()
        {
        }

        /// <summary>
        /// Gets/Sets the host name.
        /// </summary>
        public string HostName
        {
            get { return _hostName; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("HostName");

                _hostName = value;
            }
        }

        /// <summary>
        /// Gets/Sets the target TCP port.
        /// </summary>
        public int Port
        {
            get { return _port; }
            set
            {
                // Accepts 1 to 65535; zero and anything above UInt16.MaxValue throw.
                if ((value < 1) || (value > UInt16.MaxValue))
                    throw new ArgumentOutOfRangeException("Port");

                _port = value;
            }
        }

        public int ReadBuffSize
        {
            get { return _readBuffSize; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("ReadBuffSize");

                _readBuffSize = value;
            }
        }

        public bool IsConnected
        {
            get
            {
                // Null before the first Connect and after Close or a failed Connect.
                if (_tcpClient == null)
                    return false;

                // TcpClient.Connected reflects the last socket operation, so a peer that has gone
                // can still show as connected until a read or write fails.
                return _tcpClient.Connected;
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
        }

        public string Description
        {
            // Host and port joined by a colon, shown to users as the channel name.
            get { return (HostName + ":" + Port); }
        }

        public bool Connect()
        {
            // While a client exists a second Connect returns false; Close must run first.
            if (_tcpClient != null)
                return false;

            try
            {
                _disposed = false;
                _isBusy = false;
                _tcpClient = new TcpClient();
                // A blocking connect; a SocketException is caught below, which records the message
                // and releases the half-built client so that a retry starts clean.
                _tcpClient.Connect(HostName, Port);
                _netStream = _tcpClient.GetStream();
                _rxBuffer = new byte[ReadBuffSize];
                ClearRxData();
                // Starts the receive loop, passing this stream as state so that every callback
                // continues on the same stream.
                _netStream.BeginRead(_rxBuffer, 0, _rxBuffer.Length, NetStreamReadDone, _netStream);
                _connectError = "";
                return true;
            }
            catch (SocketException ex)
            {
                _connectError = ex.Message;
                Close();
                return false;
            }
        }

        public void Disconnect()
        {
            Close();
        }

        public void TransmitAsync(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset < 0");

            if (count < 0)
                throw new ArgumentOutOfRangeException("count < 0");

            if ((offset + count) > buffer.Length)
                throw new ArgumentException("offset + count > buffer.Length");

            // if no com port opened -> fire Eot
            if ((_tcpClient == null) || (_netStream == null))
            {
                ComChannelEotResultEventArgs comArgs = new ComChannelEotResultEventArgs(false, "Not Connected");
                OnEot(comArgs);
                return;
            }

            // Blocks until the previous write has ended, so writes never overlap.
            if (_arWriteAsync != null)
                _arWriteAsync.AsyncWaitHandle.WaitOne();

            // fire the async write
            WriteAsync(buffer, offset, count);
        }

        public byte[] Read()
        {
            return ReadRxData();
        }

        public void ClearReadBuffer()
        {
            ClearRxData();
        }

        public string ConnectError
        {
            get { return _connectError; }
        }

        public event EventHandler<ComChannelEotResultEventArgs> Eot;

        public event EventHandler<EventArgs> RxData;

        /// <exclude />
        public event EventHandler<ComChannelClosedEventArgs> ClosedByRemoteStation;

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                // Dropped so the next connection does not wait on a write handle from this one.
                _arWriteAsync = null;

                // release managed resources
                if (_netStream != null)
                {
                    // Closing the stream ends any pending read, whose callback then handles the
                    // resulting exception.
                    _netStream.Close();
                    _netStream = null;
                }

                if (_tcpClient != null)
                {
                    _tcpClient.Close();
                    _tcpClient = null;
                }
                // Stays true until the next Connect, which lets the read callback tell a local
                // Close from a remote one.
                _disposed = true;
            }
        }

        /// <exclude />
        public void Close()
        {
            Dispose(true);
        }

        private void AddRxData(byte[] buffer, int count)
        {
            lock (_syncRxData)
            {
                // Copies count bytes, because the receive buffer is reused by the next read.
                byte[] rxBuffer = new byte[count];
                Array.Copy(buffer, rxBuffer, count);
                _rxData.AddRange(rxBuffer);
            }
        }

        private void ClearRxData()
        {
            lock (_syncRxData)
            {
                _rxData.Clear();
            }
        }

        private byte[] ReadRxData()
        {
            lock (_syncRxData)
            {
                // Takes and clears in one locked step, so no byte is lost or returned twice when a
                // read callback runs at the same moment.
                byte[] buffer = _rxData.ToArray();
                _rxData.Clear();
                return buffer;
            }
        }

        private void NetStreamReadDone(IAsyncResult ar)
        {
            try
            {
                NetworkStream netStream = (NetworkStream)ar.AsyncState;
                int bytesRead = 0;
                try
                {
                    bytesRead = netStream.EndRead(ar);
                    // A zero-byte read means the peer closed its side: the channel is closed and
                    // the remote close is reported with true.
                    if (bytesRead == 0)
                    {
                        Close();
                        OnClosedByRemoteStation(new ComChannelClosedEventArgs(true));
                    }
                    else
                    {
                        // Bytes are stored before RxData fires, so handlers can Read them straight
                        // away.
                        AddRxData(_rxBuffer, bytesRead);
                        OnRxData();
                        // Re-arms on the stream this read came from; if Close ran meanwhile it is
                        // disposed, so no second read starts on a new connection's stream.
                        netStream.BeginRead(_rxBuffer, 0, _rxBuffer.Length, NetStreamReadDone, netStream);
                    }
                }
                catch (IOException)
                {
                    // The flag is read before Close sets it, so the event carries whether Close
                    // had already run when the read failed.
                    bool disposed = _disposed;
                    Close();
                    OnClosedByRemoteStation(new ComChannelClosedEventArgs(disposed));
                }
                // when closing we an receive an ObjectDisposedException
                catch (ObjectDisposedException)
                { }
                // Any other error, such as a throwing RxData handler, ends reception, so the
                // channel is closed and reported like a lost connection.
                catch (Exception)
                {
                    bool disposed = _disposed;
                    Close();
                    OnClosedByRemoteStation(new ComChannelClosedEventArgs(disposed));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void WriteAsync(byte[] buffer, int offset, int count)
        {
            // Set before the write starts and cleared on either outcome below.
            _isBusy = true;
            try
            {
                // BeginWrite can throw at once, for example on a closed stream; that failure is
                // reported through Eot the same way as a failed write.
                _arWriteAsync = _netStream.BeginWrite(buffer, offset, count, NetStreamWriteDone, _netStream);
            }
            catch (Exception ex)
            {
                _isBusy = false;
                ComChannelEotResultEventArgs comArgs = new ComChannelEotResultEventArgs(false, ex.Message);
                OnEot(comArgs);
            }
        }

        private void NetStreamWriteDone(IAsyncResult ar)
        {
            try
            {
                NetworkStream netStream = (NetworkStream)ar.AsyncState;
                ComChannelEotResultEventArgs comArgs;
                try
                {
                    // Cleared before EndWrite, so IsBusy becomes false whatever the outcome.
                    _isBusy = false;
                    netStream.EndWrite(ar);
                    comArgs = new ComChannelEotResultEventArgs(true, "");
                }
                catch (IOException ex)
                {
                    comArgs = new ComChannelEotResultEventArgs(false, ex.Message);
                }
                catch (ObjectDisposedException ex)
                {
                    comArgs = new ComChannelEotResultEventArgs(false, ex.Message);
                }
                catch (Exception ex)
                {
                    comArgs = new ComChannelEotResultEventArgs(false, ex.Message);
                }
                // Raised on the thread that completed the write, not on the caller's.
                OnEot(comArgs);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void OnEot(ComChannelEotResultEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            EventHandler<ComChannelEotResultEventArgs> handler = Eot;
            if (handler != null)
                handler(this, e);
        }

        private void OnRxData()
        {
            EventHandler<EventArgs> handler = RxData;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the remote station closed event.
        /// </summary>
        /// <param name="e"></param>
        private void OnClosedByRemoteStation(ComChannelClosedEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            // Copying the delegate first means the null check and the call use the same handler
            // list, even if a subscriber leaves in between.
            EventHandler<ComChannelClosedEventArgs> handler = ClosedByRemoteStation;
            if (handler != null)
                handler(this, e);
        }
    }
}
