using System;
using System.Linq;

namespace DispManager.Communication
{
    /// <summary>
    /// Base of the communication protocols: runs the protocol's jobs on the active com channel and
    /// turns the dispatcher's result into the transfer result.
    /// </summary>
    public abstract class ComProtocolExBase : IComProtocolEx
    {
        #region Members

        private const int DEF_PACKET_SIZE = 256;
        private const int DEF_RESPONSE_TOUT_MS = 5000;

        /// <summary>
        /// Code page of the protocol's command strings.
        /// </summary>
        protected int _codePage = 1252;

        private ComJobDispatcher[] _comChannels;

        #endregion

        #region Construction

        protected ComProtocolExBase()
        {
            PacketSize = DEF_PACKET_SIZE;
            ResponseToutms = DEF_RESPONSE_TOUT_MS;
        }

        #endregion

        #region Properties

        public TransferMode TransferMode { get; set; }

        public int[] ComChannelKeys
        {
            get { return (_comChannels == null) ? new int[0] : Enumerable.Range(0, _comChannels.Length).ToArray(); }
        }

        public ComJobDispatcher[] ComChannels
        {
            get { return _comChannels; }
        }

        /// <summary>
        /// The protocols use the first com channel.
        /// </summary>
        public ComJobDispatcher ActiveComChannel
        {
            get { return ((_comChannels == null) || (_comChannels.Length == 0)) ? null : _comChannels[0]; }
        }

        public int PacketSize { get; set; }

        /// <summary>
        /// Gets or sets the time in ms to wait for response data.
        /// </summary>
        public int ResponseToutms { get; set; }

        public TransferResult Result { get; protected set; }

        public bool ProgressAvailable { get; protected set; }

        public bool DisconnectRequired { get; protected set; }

        /// <summary>
        /// All bytes of the transfer, the range of its progress.
        /// </summary>
        public virtual int BytesToTransmit
        {
            get { return (ActiveComChannel == null) ? 0 : ActiveComChannel.BytesToTransmit; }
        }

        public virtual int BytesTransmitted
        {
            get { return (ActiveComChannel == null) ? 0 : ActiveComChannel.BytesTransmitted; }
        }

        /// <summary>
        /// -1 while the number of bytes to receive is unknown.
        /// </summary>
        public virtual int BytesToReceive
        {
            get { return -1; }
        }

        public virtual int BytesReceived
        {
            get { return (ActiveComChannel == null) ? 0 : ActiveComChannel.BytesReceived; }
        }

        #endregion

        #region Events

        public event EventHandler<EventArgs> Finished;

        #endregion

        #region Public methods

        public void SetComChannels(ComJobDispatcher[] comChannels)
        {
            if ((comChannels == null) || (comChannels.Length == 0))
                throw new ArgumentException("comChannels");

            _comChannels = comChannels;
            SetComChannelsHook();
        }

        public virtual void Start()
        {
            if (ActiveComChannel == null)
                throw new InvalidOperationException("ComChannels not set");

            Result = TransferResult.Success;
            ActiveComChannel.ComJobRxData += ComJobDispatcher_ComJobRxData;
            ActiveComChannel.Finished += ComJobDispatcher_Finished;
            ActiveComChannel.Start();
        }

        public void Abort()
        {
            if (ActiveComChannel != null)
                ActiveComChannel.Abort();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Called once the com channels are set: the derived protocol sets up its jobs.
        /// </summary>
        protected abstract void SetComChannelsHook();

        /// <summary>
        /// Called when the dispatcher has finished, after Result was set from its error.
        /// </summary>
        protected virtual void ComJobDispatcher_FinishedHook(object sender)
        {
        }

        /// <summary>
        /// Called each time the dispatcher received data for a job.
        /// </summary>
        protected virtual void ComJobDispatcher_ComJobRxData(object sender, ComJobDispatcherArgs e)
        {
        }

        #endregion

        #region Private methods

        private void ComJobDispatcher_Finished(object sender, EventArgs e)
        {
            ComJobDispatcher dispatcher = (ComJobDispatcher)sender;
            dispatcher.ComJobRxData -= ComJobDispatcher_ComJobRxData;
            dispatcher.Finished -= ComJobDispatcher_Finished;

            switch (dispatcher.Error)
            {
                case ComJobError.TransmissionErr:
                    Result = TransferResult.TransmissionErr;
                    break;

                case ComJobError.ToutErr:
                    Result = TransferResult.ToutErr;
                    break;

                case ComJobError.AbortedErr:
                    if (Result != TransferResult.IntAborted)
                        Result = TransferResult.ExtAborted;
                    break;
            }

            ComJobDispatcher_FinishedHook(sender);

            EventHandler<EventArgs> handler = Finished;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion
    }
}
