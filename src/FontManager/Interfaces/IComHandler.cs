using System;
using DispManager.Communication;


namespace FontManager.Interfaces
{
    /// <summary>
    /// Common interface for the communication handler which handles all necessary
    /// communication stuff for main window.
    /// </summary>
    internal interface IComHandler
    {
        /// <summary>
        /// Initializes the communication.
        /// </summary>
        void Connect();

        /// <summary>
        /// Deinitializes the communication.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Starts transmission of assembled srec data.
        /// </summary>
        /// <param name="comProtocol">Used for the transmission communication protocol.</param>
        /// <param name="packetSize">Packet size used for communication.</param>
        void Transmit(IComProtocolEx comProtocol, int packetSize);

        /// <summary>
        /// Sets the com channel.
        /// </summary>
        IComChannel ComChannel { set; }

        /// <summary>
        /// Gets if the communication handler is connected.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Event indicating that the connection state has changed.
        /// </summary>
        event EventHandler<EventArgs> ConnectionStateChanged;

        /// <summary>
        /// Event indicating that message transmission was completed or aborted.
        /// </summary>
        event EventHandler<TransmissionCompletedEventArgs> TransmissionCompleted;
    }
}
