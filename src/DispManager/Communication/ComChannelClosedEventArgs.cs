using System;

namespace DispManager.Communication
{
    /// <summary>
    /// Raised by a com channel when its connection was closed.
    /// </summary>
    public class ComChannelClosedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        /// <param name="localClosing">True if the local side was already closing the channel.</param>
        public ComChannelClosedEventArgs(bool localClosing)
        {
            LocalClosing = localClosing;
        }

        /// <summary>
        /// Gets whether the local side was already closing the channel.
        /// </summary>
        public bool LocalClosing { get; private set; }
    }
}
