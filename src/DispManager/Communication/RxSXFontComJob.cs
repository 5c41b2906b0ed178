/*
 * Receives an ASCII-encoded SX CPU character set in two phases. First it waits until the response
 * holds enough bytes to parse the header and compute the total length; then it reports completion
 * once the response reaches that length. ClearResponse returns it to the header phase, so the job
 * can be run again.
 */
using System;
using Pelmeto.SXTools;
using Pelmeto.SXTools.Fonts;

namespace DispManager.Communication
{
    internal class RxSXFontComJob : ComJob
    {
        private enum RxState
        {
            RxHeader,
            RxData
        }

        /// <summary>
        /// Starts as RxHeader, the enum default.
        /// </summary>
        private RxState _rxState;

        private int _bytesToRx;
        public RxSXFontComJob(byte[] data)
            : base(data)
        {
        }

        public override bool CheckResponseComplete()
        {
            switch (_rxState)
            {
                case RxState.RxHeader:
                    {
                        int bytesToRx;
                        try
                        {
                            // An ArgumentException while parsing the header ends the job at once
                            // instead of waiting for more data.
                            if (CalcBytesToReceive(Response, out bytesToRx))
                            {
                                _bytesToRx = bytesToRx;
                                _rxState = RxState.RxData;
                            }
                            // Returns false even once the length is known; the length check runs
                            // on the next call, in the RxData state.
                            return false;
                        }
                        catch (ArgumentException)
                        {
                            return true;
                        }
                    }

                case RxState.RxData:
                    // Bytes beyond the computed length still count as complete and are not
                    // trimmed.
                    return (Response.Length >= _bytesToRx);
            }
            throw new InvalidOperationException("_rxState");
        }

        public override void ClearResponse()
        {
            base.ClearResponse();
            _rxState = RxState.RxHeader;
            _bytesToRx = 0;
        }


        /// <summary>
        /// Also called by SXFontComProtocolEx to learn the total length for progress reporting.
        /// </summary>
        public bool CalcBytesToReceive(byte[] response, out int bytesToReceive)
        {
            if (response == null)
                throw new ArgumentNullException("response");

            // Stays -1 while the header is still incomplete.
            bytesToReceive = -1;

            // count characters
            int sxCpuFontHeaderLength = SXCpuCharacterSetConverter.SXCpuHeaderBytes;

            // char.set is uu encoded: 1 binary byte is encoded to 2 ascii bytes
            sxCpuFontHeaderLength *= 2;

            if (response.Length >= sxCpuFontHeaderLength)
            {
                // read first characters to get the length of the sx cpu ( uu converted ) char.set
                CharsetHeaderSXCpu sxCpuFontHeader = SXCpuCharacterSetConverter.ToSXCpuHeader(
                    BinAsciiConverter.ToBinary(response, 0, sxCpuFontHeaderLength));
                // Example: with a header of H binary bytes, at least 2H response bytes are needed
                // before parsing; if CalcCharSetBytes then yields N, the job waits for 2N response
                // bytes.
                bytesToReceive = SXCpuCharacterSetConverter.CalcCharSetBytes(sxCpuFontHeader);

                // double because of ascii coding
                bytesToReceive = bytesToReceive * 2;
                return true;
            }
            return false;
        }
    }
}
