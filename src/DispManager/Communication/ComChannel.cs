#region using

using System;
using System.Linq;
using System.IO.Ports;
using System.IO.Pipes;

#endregion

namespace DispManager.Communication
{
    /// <summary>
    /// Reason of job failed.
    /// </summary>
    public enum ComJobError
    {
        /// <summary>
        /// OK means the job finished with no error.
        /// </summary>
        OK,

        /// <summary>
        /// Transmission error was detected during transmission.
        /// For serial communication these are bad CRC and/or parity error.
        /// </summary>
        TransmissionErr,

        /// <summary>
        /// No response was received before timeout elapsed.
        /// </summary>
        ToutErr,

        /// <summary>
        /// The job was aborted by the user.
        /// </summary>
        AbortedErr
    }

    /// <summary>
    /// Interface for a communication channel. Examples for such a channel
    /// are a special tcpip port or a serial port.
    /// </summary>
    public interface IComChannel
    {
        #region Connection Management
        /// <summary>
        /// Gets the connected state. True if connection is open.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Gets the busy state. True if the communication channel is probably busy. False otherwise.
        /// </summary>
        /// <remarks>
        /// When implementing IComChannel, do not forget to update the Busy Property.
        /// </remarks>
        bool IsBusy { get; }
        
        /// <summary>
        /// Gets a description for the com channel. Returns an empty string, if
        /// the channel has no special description.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets error message in case of connect attempt has failed.
        /// </summary>
        string ConnectError { get; }

        /// <summary>
        /// Connects to com channel.
        /// </summary>
        /// <returns>True if connected successfully. False otherwise.</returns>
        bool Connect();

        /// <summary>
        /// Disconnects com channel.
        /// </summary>
        void Disconnect();
        #endregion

        #region Communication
        /// <summary>
        /// Transmits the passed buffer.
        /// </summary>
        /// <param name="buffer">Buffer which shall be transmitted.</param>
        /// <param name="offset">Offset into the buffer where from the transmission shall start.</param>
        /// <param name="count">Number of bytes which shall be transmitted.</param>
        void TransmitAsync(byte[] buffer, int offset, int count);

        /// <summary>
        /// Reads the currently stored char buffer. After reading, the buffer is
        /// cleared.
        /// </summary>
        /// <returns>Read buffer.</returns>
        byte[] Read();

        /// <summary>
        /// Clears the current read buffer.
        /// </summary>
        void ClearReadBuffer();

        /// <summary>
        /// Event indicates that eot character was detected.
        /// </summary>
        event EventHandler<ComChannelEotResultEventArgs> Eot;

        /// <summary>
        /// Event indicates that new data was received.
        /// </summary>
        event EventHandler<EventArgs> RxData;

        /// <summary>
        /// Event indicates that the connection was closed by remote client, e.g. the display manager.
        /// </summary>
        event EventHandler<ComChannelClosedEventArgs> ClosedByRemoteStation;
        #endregion

    }
}
