using System;

namespace DispManager.Communication
{
    /// <summary>
    /// Event arguments of a ComJobDispatcher carrying the job concerned.
    /// </summary>
    public class ComJobDispatcherArgs : EventArgs
    {
        public ComJobDispatcherArgs(ComJob comJob)
        {
            ComJob = comJob;
        }

        /// <summary>
        /// Gets the job concerned.
        /// </summary>
        public ComJob ComJob { get; private set; }
    }
}
