using System;

namespace DispManager.Communication
{
    /// <summary>
    /// Implements an EventArgs class which is supplied from an already completed IComProtocolEx
    /// processing.
    /// </summary>
    public class TransmissionCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        /// <param name="comProtocol"></param>
        /// <exception cref="System.ArgumentNullException">Thrown if comProtocol is null</exception>
        public TransmissionCompletedEventArgs(IComProtocolEx comProtocol)
        {
            if (comProtocol == null)
                throw new ArgumentNullException("comProtocol");

            // The setter is private, so handlers cannot swap the protocol.
            ComProtocol = comProtocol;
        }

        /// <summary>
        /// Gets the com protocol instance which was used for transmission.
        /// </summary>
        public IComProtocolEx ComProtocol { get; private set; }
    }
}
