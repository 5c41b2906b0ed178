using System;
using System.Collections.Generic;

namespace DispManager.Communication
{
    /// <summary>
    /// Implements a ComJob that should receive data until a dynamic end of transmission ( EOT )
    /// is available. 
    /// The ComJob will accept a list of EOT sequences to accept multiple valid EOT sequences. 
    /// If the received response must be different depending on which EOT was received, this class can be used. 
    /// Is one of the provided EOT sequence are detected the detected EOT sequence ( from ResponseMultiEot ) 
    /// can be retrieved from DetectedEot property after receive data transmission has finished.
    /// In case of the SX-CPU fonts e.g. the CPU answers the font query with a "D"-Font read EOT
    /// if no Font is available.
    /// </summary>
    public class MultiEotResponseComJob : ComJob
    {
        private List<byte[]> _responseMultiEot = new List<byte[]>();
        private byte[] _detectedEot = new byte[] { };

        private int[] _startIndex;

        public MultiEotResponseComJob(byte[] data)
            : base(data)
        { }

        public List<byte[]> ResponseMultiEot
        {
            get { return _responseMultiEot; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("ResponseMultiEot");
                _responseMultiEot = value;
            }
        }

        /// <summary>
        /// Returns an copy of the actual detected EndOfTransmission (EOT) binary string.
        /// This method should be used after the receive data transmission has finished.
        /// </summary>
        public byte[] DetectedEot
        {
            get { return _detectedEot; }
            set
            {
                _detectedEot = new byte[value.Length];
                Array.Copy(value, _detectedEot, value.Length);
            }
        }

        public override bool CheckResponseComplete()
        {
            // The start index array is sized once on first use; EOT sequences added to
            // ResponseMultiEot later are not searched.
            if (_startIndex == null)
                _startIndex = new int[ResponseMultiEot.Count];

            byte[] response = Response;

            // Each EOT keeps its own search start, so every call only rescans the tail that could
            // still hold a match spanning old and new bytes.
            for (int i = 0; i < _startIndex.Length; i++)
            {
                byte[] eot = ResponseMultiEot[i];
                int index = _startIndex[i];

                int pos = FindIndex(response, index, eot);
                if (pos < 0)
                {
                    // Resume the next search eot.Length bytes before the end, e.g. 10 bytes
                    // received and a 3-byte EOT give a start of 7, so an EOT split across two
                    // reads is still found.
                    index = response.Length - eot.Length;
                    index = (index < response.Length) ? index : response.Length - 1;
                    // A start of 0 or below keeps the previous index; this also covers an EOT
                    // longer than the response.
                    if (index > 0)
                        _startIndex[i] = index;
                }
                else
                {
                    // The first EOT in list order that matches wins, even if another EOT appears
                    // earlier in the response.
                    DetectedEot = eot;
                    // Bytes after the EOT are dropped, so Response ends exactly with the detected
                    // EOT.
                    TrimResponse(pos + eot.Length);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Performs the base class operations, clears the response and reset the start index arrawy to 0.
        /// </summary>
        public override void ClearResponse()
        {
            // The search starts must be reset with the response, or a new reception would skip its
            // first bytes.
            base.ClearResponse();
            if (_startIndex != null)
                Array.Clear(_startIndex, 0, _startIndex.Length);
        }

        /// <summary>
        /// Finds the index of a given byte array within another byte array.
        /// </summary>
        /// <param name="buffer">Buffer which should be searched</param>
        /// <param name="startIndex">Start index of the buffer where the search shoukd start</param>
        /// <param name="toSearch">The byte array which should be searched within the buffer</param>
        /// <returns>index of the string to search; 
        /// -1 if toSearch is not contained within the buffer</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when buffer and/or toSearch are null</exception>
        /// <exception cref="System.ArgumentException">Thrown when startIndex is less 0</exception>
        private int FindIndex(byte[] buffer, int startIndex, byte[] toSearch)
        {
            if (buffer == null)
                throw new ArgumentNullException("buffer");

            if (toSearch == null)
                throw new ArgumentNullException("toSearch");

            if (startIndex < 0)
                throw new ArgumentException("startIndex <0");

            // An empty EOT counts as found at the buffer end, so the whole response is kept.
            if (toSearch.Length == 0)
                return buffer.Length;

            if ((buffer.Length - startIndex) < toSearch.Length)
                return -1;

            int pos = Array.FindIndex(buffer, startIndex, elem => elem == toSearch[0]);
            if (pos < 0)
                return -1;

            // After a first-byte hit, too few bytes remain for a full match, so no later position
            // can match either.
            if ((buffer.Length - pos) < toSearch.Length)
                return -1;

            int i = pos;
            for (int j = 0; j < toSearch.Length; j++, i++)
            {
                if (buffer[i] == toSearch[j])
                    continue;

                // On a mismatch the search resumes one byte after the candidate; recursion depth
                // grows with the number of false first-byte hits.
                int nextStart = pos + 1;
                if (nextStart >= buffer.Length)
                    return -1;

                return FindIndex(buffer, nextStart, toSearch);
            }

            return pos;
        }

        /// <summary>
        /// Discards all bytes from Response after the given length
        /// </summary>
        private void TrimResponse(int length)
        {
            byte[] response = Response;
            if (response.Length > length)
            {
                // TrimResponse clears and refills through the base class, which also resets
                // _startIndex; that is harmless because the job is complete.
                byte[] buffer = new byte[length];
                Array.Copy(response, buffer, length);
                ClearResponse();
                AddToResponse(buffer);
            }
        }
    }
}
