/*
 * Wraps a serial port as a communication channel. Writes run asynchronously through a delegate and
 * end in an Eot event that carries success or the error message. The port's DataReceived handler
 * drains all pending bytes into a locked list and raises RxData; callers take and clear that list
 * through Read. Port settings pass straight to the SerialPort, and Connect must run before data
 * can arrive, since it allocates the read buffer and opens the port.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace DispManager.Communication
{
    internal class SerialCom : IDisposable, IComChannel
    {
        // To detect redundant calls
        private bool _disposed;
        private SerialPort _comPort;
        /// <summary>
        /// The last write started; TransmitAsync waits on it so that writes never overlap.
        /// </summary>
        private IAsyncResult _arWriteAsync;
        /// <summary>
        /// Sized from ReadBuffSize at Connect; a later change to ReadBuffSize takes effect only at
        /// the next Connect.
        /// </summary>
        private byte[] _rxBuffer;
        private int _readBuffSize;
        private bool _isBusy;
        /// <summary>
        /// Bytes received but not yet taken by Read; DataReceived runs on a different thread from
        /// callers, so every access locks _syncRxData.
        /// </summary>
        private List<byte> _rxData = new List<byte>();
        private object _syncRxData = new object();
        /// <summary>
        /// Message of the last failed Connect; cleared by a successful one.
        /// </summary>
        private string _connectError = "";

        /// <summary>
        /// Has the signature of SerialPort.Write so the write can be started through BeginInvoke.
        /// </summary>
        private delegate void AsyncWriteCaller(byte[] buffer, int offset, int count);

        public event EventHandler<ComChannelEotResultEventArgs> Eot;
        public event EventHandler<EventArgs> RxData;

        /// <exclude />
        public event EventHandler<ComChannelClosedEventArgs> ClosedByRemoteStation;

        public SerialCom()
        {
            _comPort = new SerialPort();
            // Port name and baud rate keep their SerialPort defaults; everything else is set
            // below.
            SetComPortDefaults();
            ReadBuffSize = 1024;
            _comPort.DataReceived += HandleDataReceived;
        }

        /// <exclude/>
        public string PortName
        {
            get { return _comPort.PortName; }
            set { _comPort.PortName = value; }
        }

        /// <exclude/>
        public int BaudRate
        {
            get { return _comPort.BaudRate; }
            set { _comPort.BaudRate = value; }
        }

        /// <exclude/>
        public Parity Parity
        {
            get { return _comPort.Parity; }
            set { _comPort.Parity = value; }
        }

        /// <exclude/>
        public int DataBits
        {
            get { return _comPort.DataBits; }
            set { _comPort.DataBits = value; }
        }

        /// <exclude/>
        public StopBits StopBits
        {
            get { return _comPort.StopBits; }
            set { _comPort.StopBits = value; }
        }

        /// <exclude/>
        public Handshake Handshake
        {
            get { return _comPort.Handshake; }
            set { _comPort.Handshake = value; }
        }

        /// <exclude/>
        public bool RtsEnable
        {
            get { return _comPort.RtsEnable; }
            set { _comPort.RtsEnable = value; }
        }

        /// <exclude/>
        public int ReadTimeout
        {
            get { return _comPort.ReadTimeout; }
            set { _comPort.ReadTimeout = value; }
        }

        /// <exclude/>
        public int WriteTimeout
        {
            get { return _comPort.WriteTimeout; }
            set { _comPort.WriteTimeout = value; }
        }

        /// <exclude/>
        public int ReadBuffSize
        {
            get { return _readBuffSize; }
            set
            {
                // Below 1 is rejected because each port read needs room for at least one byte.
                if (value < 1)
                    throw new ArgumentOutOfRangeException("ReadBuffSize");
                _readBuffSize = value;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Only an open port is closed and marks the instance disposed; Connect clears the
            // flag, so the channel can be opened again after Close.
            if (!_disposed && disposing)
            {
                if (_comPort != null && _comPort.IsOpen)
                {
                    _comPort.Close();
                    _disposed = true;
                }
            }
        }

        /// <exclude/>
        public void Close()
        {
            Dispose(true);
        }

        /// <exclude/>
        public bool IsConnected
        {
            get
            {
                return _comPort.IsOpen;
            }
        }

        /// <exclude/>
        public bool Connect()
        {
            // Each connection gets a fresh receive buffer and an empty pending list, so no bytes
            // from an earlier session reach Read.
            _disposed = false;
            _rxBuffer = new byte[ReadBuffSize];
            ClearRxData();
            try
            {
                // Failures of these three exception types return false and keep their message in
                // ConnectError instead of throwing.
                _comPort.Open();
                _connectError = "";
                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                _connectError = ex.Message;
                return false;
            }
            catch (System.IO.IOException ex)
            {
                _connectError = ex.Message;
                return false;
            }
            catch (InvalidOperationException ex)
            {
                _connectError = ex.Message;
                return false;
            }
        }

        /// <exclude/>
        public void Disconnect()
        {
            Close();
        }

        /// <exclude/>
        public void TransmitAsync(byte[] buffer, int offset, int count)
        {
            // Example: with a buffer of length 10, offset 4 and count 6 pass, while count 7 throws
            // ArgumentException.
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset < 0");

            if (count < 0)
                throw new ArgumentOutOfRangeException("count < 0");

            if ((offset + count) > buffer.Length)
                throw new ArgumentException("offset + count > buffer.Length");

            // if no com port opened -> fire Eot
            if (!IsConnected)
            {
                ComChannelEotResultEventArgs comArgs = new ComChannelEotResultEventArgs(false, "Not Connected");
                OnEot(comArgs);
                return;
            }

            // Blocks the caller until the previous write has ended; a finished write's handle is
            // already signalled, so there is no wait then.
            if (_arWriteAsync != null)
                _arWriteAsync.AsyncWaitHandle.WaitOne();

            // fire the async write
            WriteAsync(buffer, offset, count);
        }

        /// <exclude/>
        public bool IsBusy
        {
            get { return _isBusy; }
        }

        /// <exclude/>
        public string Description
        {
            get { return PortName; }
        }

        public string ConnectError
        {
            get { return _connectError; }
        }

        /// <exclude/>
        public byte[] Read()
        {
            return ReadRxData();
        }

        /// <exclude/>
        public void ClearReadBuffer()
        {
            ClearRxData();
        }

        /// <exclude/>
        public void DiscardBuffers()
        {
            _comPort.DiscardInBuffer();
            _comPort.DiscardOutBuffer();
        }

        private void WriteAsync(byte[] buffer, int offset, int count)
        {
            _isBusy = true;
            AsyncWriteCaller awc = new AsyncWriteCaller(_comPort.Write);
            // The write runs on a thread-pool thread; WriteAsyncDone is called when it ends and
            // gets the delegate back as state.
            _arWriteAsync = awc.BeginInvoke(buffer, offset, count, WriteAsyncDone, awc);
        }

        private void WriteAsyncDone(IAsyncResult ar)
        {
            try
            {
                AsyncWriteCaller caller = (AsyncWriteCaller)ar.AsyncState;
                ComChannelEotResultEventArgs comArgs;
                try
                {
                    // Cleared before EndInvoke, so IsBusy becomes false whether the write
                    // succeeded or threw.
                    _isBusy = false;
                    // EndInvoke rethrows any exception from SerialPort.Write, which becomes a
                    // failed Eot carrying its message.
                    caller.EndInvoke(ar);
                    comArgs = new ComChannelEotResultEventArgs(true, "");
                }
                catch (Exception ex)
                {
                    comArgs = new ComChannelEotResultEventArgs(false, ex.Message);
                }
                // Eot is raised on the thread-pool thread that ran the write, not on the caller's.
                OnEot(comArgs);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void HandleDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int bytesRead = -1;

            try
            {
                // Reads until the driver reports nothing pending, then raises RxData once for the
                // whole batch; example: 2500 pending bytes with a 1024-byte buffer take at least
                // three reads.
                while (_comPort.BytesToRead != 0)
                {
                    bytesRead = _comPort.Read(_rxBuffer, 0, _rxBuffer.Length);
                    AddRxData(_rxBuffer, bytesRead);
                }
                OnRxData();
            }
            catch (TimeoutException)
            { }
            // Close or Disconnect while draining: the closed port throws here; nothing is left to
            // read.
            catch (InvalidOperationException)
            { }
            catch (System.IO.IOException)
            { }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void SetComPortDefaults()
        {
            Parity = Parity.None;
            DataBits = 8;
            StopBits = StopBits.One;
            Handshake = Handshake.None;
            RtsEnable = true;
            // With infinite timeouts a read or write waits for the port indefinitely.
            ReadTimeout = SerialPort.InfiniteTimeout;
            WriteTimeout = SerialPort.InfiniteTimeout;
        }

        private void AddRxData(byte[] buffer, int count)
        {
            lock (_syncRxData)
            {
                // Copies count bytes, because the shared receive buffer is overwritten by the next
                // port read.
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
                // Takes and clears in one locked step, so no byte is lost or returned twice when
                // data arrives at the same moment.
                byte[] buffer = _rxData.ToArray();
                _rxData.Clear();
                return buffer;
            }
        }

        private void OnEot(ComChannelEotResultEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            // Copying the delegate first means the null check and the call use the same handler
            // list, even if a subscriber leaves in between.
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
    }
}
