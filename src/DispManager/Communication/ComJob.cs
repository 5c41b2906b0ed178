using System;
using System.Collections.Generic;

namespace DispManager.Communication
{
    /// <summary>
    /// One job of a ComJobDispatcher: the data to send and the response received for it.
    /// </summary>
    public abstract class ComJob
    {
        private readonly byte[] _data;
        private readonly List<byte> _response = new List<byte>();

        /// <summary>
        /// Creates a job sending the passed data.
        /// </summary>
        /// <param name="data">Data which shall be transmitted.</param>
        protected ComJob(byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");

            _data = data;
        }

        /// <summary>
        /// Gets the data to send.
        /// </summary>
        public byte[] Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Gets a copy of all bytes received for this job so far.
        /// </summary>
        public byte[] Response
        {
            get { return _response.ToArray(); }
        }

        /// <summary>
        /// Gets or sets the time in ms the dispatcher waits for further response data.
        /// </summary>
        public int ResponseToutms { get; set; }

        /// <summary>
        /// Checks whether the response received so far completes the job.
        /// </summary>
        public abstract bool CheckResponseComplete();

        /// <summary>
        /// Clears the response.
        /// </summary>
        public virtual void ClearResponse()
        {
            _response.Clear();
        }

        /// <summary>
        /// Appends received bytes to the response.
        /// </summary>
        public void AddToResponse(byte[] data)
        {
            _response.AddRange(data);
        }
    }
}
