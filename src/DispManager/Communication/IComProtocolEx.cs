using System;
using System.Linq;


namespace DispManager.Communication
{
    /// <summary>
    /// Common interface for all communication protocols handling the 
    /// Nucleus display controllers.
    /// </summary>
    public interface IComProtocolEx
    {
        /// <summary>
        /// Gets or sets the current transfer mode.
        /// </summary>
        TransferMode TransferMode { get; set; }

        /// <summary>
        /// Gets the available com channels as an integer array.
        /// One available channel is one array entry which runs from zero to array length.
        /// </summary>
        int[] ComChannelKeys { get; }

        /// <summary>
        /// This attribute indicates all available communication channels.
        /// Use ComChannel[ComProtocol.CurrentComChannel] to get the current one.
        /// </summary>
        ComJobDispatcher[] ComChannels { get; }

        /// <summary>
        /// This attribute indicates the current active communication channel.
        /// </summary>
        ComJobDispatcher ActiveComChannel { get; }

        /// <summary>
        /// Gets or sets the packet size.
        /// Default is 256 bytes.
        /// </summary>
        int PacketSize { get; set; }

        /// <summary>
        /// Indicates the result of the transfer.
        /// </summary>
        TransferResult Result { get; }

        /// <summary>
        /// Indicates if it is possible to get progress information by polling one of
        /// the progress indicator attributes.
        /// </summary>
        bool ProgressAvailable { get; }

        /// <summary>
        /// Indicates that a disconnect is required after the transfer has been completed.
        /// </summary>
        /// <remarks>
        /// This will be true for example if connection handshake was bypassed. In this case
        /// the display will transition into the running state after the download has been
        /// completed. Committing a disconnect is then required to get that effect.
        /// </remarks>
        bool DisconnectRequired { get; }

        /// <summary>
        /// Returns the number of bytes which remain to be sent.
        /// </summary>
        int BytesToTransmit { get; }

        /// <summary>
        /// Returns the number of bytes already transmitted.
        /// </summary>
        int BytesTransmitted { get; }

        /// <summary>
        /// Returns the number of bytes which remain to be received.
        /// </summary>
        int BytesToReceive { get; }

        /// <summary>
        /// Returns the number of bytes already recceived.
        /// </summary>
        int BytesReceived { get; }

        /// <summary>
        /// Requests to pass the communication channels via this function.
        /// </summary>
        /// <param name="comChannels">Com channels array which shall be set.</param>
        void SetComChannels(ComJobDispatcher[] comChannels);

        /// <summary>
        /// Start a transfer.
        /// </summary>
        void Start();

        /// <summary>
        /// Requests to abort a running transfer is case UsePolling
        /// is set to false.
        /// </summary>
        void Abort();

        /// <summary>
        /// Event indicatig that tranfer is completed.
        /// </summary>
        event EventHandler<EventArgs> Finished;
    }

    /// <summary>
    /// Mode of the transfer used for the communication.
    /// </summary>
    public enum TransferMode
    {
        /// <summary>
        /// Sending mode.
        /// The transfer object is sending data to the nucleus simulator,
        /// e.g. for download.
        /// </summary>
        Send,

        /// <summary>
        /// Receiving mode.
        /// The transfer object is receiving data from the nucleus simulator,
        /// e.g. after upload request.
        /// </summary>
        Receive
    }

    /// <summary>
    /// Result of the transfer job.
    /// </summary>
    public enum TransferResult
    {
        /// <summary>
        /// Transfer was successfully completed.
        /// </summary>
        Success,

        /// <summary>
        /// If not all bytes are transfered completely before toutResponse elapsed.
        /// </summary>
        ToutErr,

        /// <summary>
        /// For serial communication these are bad CRC and/or parity errors.
        /// </summary>
        TransmissionErr,

        /// <summary>
        /// Receive data is not valid.
        /// </summary>
        RxInvalidData,

        /// <summary>
        /// Error was detected when receiving acknowledge from program card.
        /// </summary>
        TxAckErr,

        /// <summary>
        /// It is also possible that the transfer was aborted internally. This may for example be
        /// caused by incompatibility between Nucleus Simulator and Valid Eye.
        /// </summary>
        IntAborted,

        /// <summary>
        /// Aborted by user.
        /// </summary>
        ExtAborted
    }
}
