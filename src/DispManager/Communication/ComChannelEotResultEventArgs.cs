using System;

namespace DispManager.Communication
{
    /// <summary>
    /// Raised by a com channel when a write has finished or failed.
    /// </summary>
    public class ComChannelEotResultEventArgs : EventArgs
    {
        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        /// <param name="success">True if the write has finished, false if it failed.</param>
        /// <param name="message">Error message of a failed write, empty otherwise.</param>
        public ComChannelEotResultEventArgs(bool success, string message)
        {
            Success = success;
            Message = message;
        }

        /// <summary>
        /// Gets whether the write has finished without error.
        /// </summary>
        public bool Success { get; private set; }

        /// <summary>
        /// Gets the error message of a failed write.
        /// </summary>
        public string Message { get; private set; }
    }
}
