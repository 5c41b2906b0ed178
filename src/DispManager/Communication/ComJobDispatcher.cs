using System;
using System.Collections.Generic;
using System.Threading;

namespace DispManager.Communication
{
    /// <summary>
    /// Runs a list of com jobs in order over one com channel, off the caller's thread.
    /// </summary>
    public class ComJobDispatcher : IDisposable
    {
        #region Members

        private const int POLL_MS = 50;

        private readonly IComChannel _comChannel;
        private List<ComJob> _jobList = new List<ComJob>();
        private readonly AutoResetEvent _eotEvent = new AutoResetEvent(false);
        private readonly AutoResetEvent _rxDataEvent = new AutoResetEvent(false);
        private readonly ManualResetEvent _abortEvent = new ManualResetEvent(false);
        private bool _eotSuccess;
        private bool _disposed;

        #endregion

        #region Construction

        /// <summary>
        /// Creates a dispatcher on the passed com channel.
        /// </summary>
        public ComJobDispatcher(IComChannel comChannel)
        {
            if (comChannel == null)
                throw new ArgumentNullException("comChannel");

            _comChannel = comChannel;
            _comChannel.Eot += HandleEot;
            _comChannel.RxData += HandleRxData;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the com channel the jobs are run on.
        /// </summary>
        public IComChannel ComChannel
        {
            get { return _comChannel; }
        }

        /// <summary>
        /// Gets or sets the packet size in bytes; 0 sends a job's data in one packet.
        /// </summary>
        public int PacketSize { get; set; }

        /// <summary>
        /// Gets or sets the jobs to run.
        /// </summary>
        public List<ComJob> JobList
        {
            get { return _jobList; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("JobList");
                _jobList = value;
            }
        }

        /// <summary>
        /// Gets the result of the last run.
        /// </summary>
        public ComJobError Error { get; private set; }

        /// <summary>
        /// Gets the number of bytes to send in all jobs of the current run.
        /// </summary>
        public int BytesToTransmit { get; private set; }

        /// <summary>
        /// Gets the number of bytes sent in the current run.
        /// </summary>
        public int BytesTransmitted { get; private set; }

        /// <summary>
        /// Gets the number of bytes received in the current run.
        /// </summary>
        public int BytesReceived { get; private set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised each time data was received for a job.
        /// </summary>
        public event EventHandler<ComJobDispatcherArgs> ComJobRxData;

        /// <summary>
        /// Raised once when all jobs are done, or the run failed or was aborted.
        /// </summary>
        public event EventHandler<EventArgs> Finished;

        #endregion

        #region Public methods

        /// <summary>
        /// Starts running the job list on a worker thread.
        /// </summary>
        public void Start()
        {
            List<ComJob> jobs = new List<ComJob>(_jobList);
            BytesToTransmit = 0;
            foreach (ComJob job in jobs)
                BytesToTransmit += job.Data.Length;
            BytesTransmitted = 0;
            BytesReceived = 0;
            _abortEvent.Reset();
            ThreadPool.QueueUserWorkItem(state => Run(jobs));
        }

        /// <summary>
        /// Aborts a running job list.
        /// </summary>
        public void Abort()
        {
            _abortEvent.Set();
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;
            Abort();
            _comChannel.Eot -= HandleEot;
            _comChannel.RxData -= HandleRxData;
        }

        #endregion

        #region Private methods

        private void Run(List<ComJob> jobs)
        {
            Error = ComJobError.OK;
            foreach (ComJob job in jobs)
            {
                Error = RunJob(job);
                if (Error != ComJobError.OK)
                    break;
            }

            EventHandler<EventArgs> handler = Finished;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private ComJobError RunJob(ComJob job)
        {
            _comChannel.ClearReadBuffer();
            job.ClearResponse();

            // send the data in packets, each one awaited through Eot
            byte[] data = job.Data;
            int packetSize = (PacketSize > 0) ? PacketSize : data.Length;
            for (int offset = 0; offset < data.Length; offset += packetSize)
            {
                int count = Math.Min(packetSize, data.Length - offset);
                _eotEvent.Reset();
                _comChannel.TransmitAsync(data, offset, count);
                if (WaitHandle.WaitAny(new WaitHandle[] { _abortEvent, _eotEvent }) == 0)
                    return ComJobError.AbortedErr;
                if (!_eotSuccess)
                    return ComJobError.TransmissionErr;
                BytesTransmitted += count;
            }

            // collect the response until the job says it is complete; the job is asked again
            // every poll interval, since a job may report completion only on a later call
            DateTime deadline = DateTime.Now.AddMilliseconds(job.ResponseToutms);
            while (true)
            {
                if (_abortEvent.WaitOne(0))
                    return ComJobError.AbortedErr;
                if (job.CheckResponseComplete())
                    return ComJobError.OK;

                int signaled = WaitHandle.WaitAny(new WaitHandle[] { _abortEvent, _rxDataEvent }, POLL_MS);
                if (signaled == 0)
                    return ComJobError.AbortedErr;
                if (signaled == WaitHandle.WaitTimeout)
                {
                    if (DateTime.Now >= deadline)
                        return ComJobError.ToutErr;
                    continue;
                }

                deadline = DateTime.Now.AddMilliseconds(job.ResponseToutms);
                byte[] rxData = _comChannel.Read();
                job.AddToResponse(rxData);
                BytesReceived += rxData.Length;

                EventHandler<ComJobDispatcherArgs> handler = ComJobRxData;
                if (handler != null)
                    handler(this, new ComJobDispatcherArgs(job));
            }
        }

        private void HandleEot(object sender, ComChannelEotResultEventArgs e)
        {
            _eotSuccess = e.Success;
            _eotEvent.Set();
        }

        private void HandleRxData(object sender, EventArgs e)
        {
            _rxDataEvent.Set();
        }

        #endregion
    }
}
