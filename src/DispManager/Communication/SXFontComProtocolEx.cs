/*
 * Sends a character set to the SX CPU or reads one back over channel 0, depending on TransferMode.
 * Assigning CharacterSet converts it at once into device format, which the send path ASCII-encodes
 * into a second job after the write command. The receive path builds a single RxSXFontComJob,
 * watches its incoming data to learn the expected byte count for progress, and when the dispatcher
 * finishes, decodes the response into a new CharacterSet. Start resets the header tracking before
 * each transfer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Pelmeto.SXTools;
using Pelmeto.SXTools.Fonts;

namespace DispManager.Communication
{
    internal class SXFontComProtocolEx : ComProtocolExBase
    {
        /// <summary>
        /// Commands are built as address, command letters and height digit; only the read query
        /// ends with CMD_END.
        /// </summary>
        private const string READ_CMD_FONT = "$R";
        private const string WRITE_CMD_FONT = "$S";
        private const string CMD_FONT_FULL_SIZE = "4";
        private const string CMD_FONT_HALF_SIZE = "3";
        private const string CMD_END = "\r\n";

        private SXCharacterSet _sxCharacterSet;
        private byte[] _fontBytes;

        /// <summary>
        /// Kept so ParseResponse can read the response after the dispatcher has finished.
        /// </summary>
        private RxSXFontComJob _receiveJob;
        private bool _fontHeaderReceived;
        private int _bytesToReceive;

        public SXFontComProtocolEx() : base()
        {
            // A new instance reads a full-height font from an empty address unless told otherwise.
            TransferMode = TransferMode.Receive;
            Address = String.Empty;
            RxFontMode = FontHeight.Full;
        }

        public string Address { get; set; }
        public FontHeight RxFontMode { get; set; }

        public SXCharacterSet CharacterSet
        {
            get
            {
                return _sxCharacterSet;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                _sxCharacterSet = value;
                // Converting here keeps _fontBytes in step with the set that SendComJob will send.
                var converter = new SXCpuCharacterSetConverter(_sxCharacterSet);
                _fontBytes = converter.ToSXCpuFormat();
            }
        }

        public override void Start()
        {
            // BytesToReceive reports -1 until the header of the new response has been parsed.
            _fontHeaderReceived = false;
            _bytesToReceive = -1;
            base.Start();
        }

        protected override void SetComChannelsHook()
        {
            // Only channel 0 is used; its job list is rebuilt from the current mode and settings
            // each time.
            ComChannels[0].PacketSize = PacketSize;
            switch (TransferMode)
            {
                case TransferMode.Send:
                    ProgressAvailable = true;
                    ComChannels[0].JobList = SendComJob();
                    break;

                case TransferMode.Receive:
                    ProgressAvailable = true;
                    ComChannels[0].JobList = ReceiveComJob();
                    break;

                default:
                    throw new NotSupportedException("TransferMode");
            }
        }

        protected override void ComJobDispatcher_FinishedHook(object sender)
        {
            // On a channel error Result is not set here.
            if (ComChannels[0].Error != ComJobError.OK)
                return;

            switch (TransferMode)
            {
                case TransferMode.Send:
                    Result = TransferResult.Success;
                    break;

                case TransferMode.Receive:
                    // A short or unparseable response gives RxInvalidData, not an exception.
                    if (ParseResponse())
                        Result = TransferResult.Success;
                    else
                        Result = TransferResult.RxInvalidData;
                    break;

                default:
                    throw new NotSupportedException("TransferMode");
            }
        }

        protected override void ComJobDispatcher_ComJobRxData(object sender, ComJobDispatcherArgs e)
        {
            // Header parsing runs once per receive; once the length is known, later data events
            // return here.
            if ((TransferMode != TransferMode.Receive) || _fontHeaderReceived)
                return;

            RxSXFontComJob rxComJob = e.ComJob as RxSXFontComJob;
            if (rxComJob == null)
                throw new InvalidOperationException("rxComJob == null");
            try
            {
                int bytesToReceive;
                // Repeats the job's own header calculation only to expose the total length through
                // BytesToReceive.
                if (rxComJob.CalcBytesToReceive(rxComJob.Response, out bytesToReceive))
                {
                    _bytesToReceive = bytesToReceive;
                    _fontHeaderReceived = true;
                }
            }
            catch (ArgumentException)
            {
                // A malformed header aborts the whole transfer instead of letting the job time
                // out.
                Result = TransferResult.IntAborted;
                this.Abort();
            }
        }


        /// <summary>
        /// -1 until the header has been parsed in receive mode; it stays -1 in send mode.
        /// </summary>
        public override int BytesToReceive
        {
            get
            {
                return _bytesToReceive;
            }
        }

        private List<ComJob> SendComJob()
        {
            // CharacterSet must be assigned before sending, since _fontBytes comes from it.
            if (_sxCharacterSet == null)
                throw new ArgumentNullException("_sxCharacterSet");

            List<ComJob> jobList = new List<ComJob>();

            // $S[address]4 | 3[data]\r\n  full/half mode and ascii converted font data
            StringBuilder fontSetCmd = new StringBuilder();
            // The address comes first, then the write letters and the height digit; no CMD_END
            // follows, and the font data goes in its own job right after.
            fontSetCmd.Append(Address);
            fontSetCmd.Append(WRITE_CMD_FONT);
            if (_sxCharacterSet.Height == FontHeight.Full)
            {
                fontSetCmd.Append(CMD_FONT_FULL_SIZE);
            }
            else if (_sxCharacterSet.Height == FontHeight.Half)
            {
                fontSetCmd.Append(CMD_FONT_HALF_SIZE);
            }
            else
                throw new ArgumentOutOfRangeException("_sxCharacterSet.Height");

            // Both send jobs report their response complete at once, so nothing is awaited from
            // the device.
            NoResponseComJob fontQueryComJob = new NoResponseComJob(Encoding.GetEncoding(_codePage).GetBytes(fontSetCmd.ToString()));
            jobList.Add(fontQueryComJob);

            // Each binary font byte becomes two ASCII bytes, the same encoding the receive side
            // decodes.
            NoResponseComJob fontComJob = new NoResponseComJob(BinAsciiConverter.ToAscii(_fontBytes));
            jobList.Add(fontComJob);

            return jobList;
        }

        private List<ComJob> ReceiveComJob()
        {
            List<ComJob> jobList = new List<ComJob>();

            // $R[address]4|3\r\n - full/half mode and ascii converted font data
            StringBuilder fontQueryCmd = new StringBuilder();
            fontQueryCmd.Append(Address);
            fontQueryCmd.Append(READ_CMD_FONT);
            // Example: an empty Address and full height give the query "$R4" followed by CR LF.
            if (RxFontMode == FontHeight.Full)
                fontQueryCmd.Append(CMD_FONT_FULL_SIZE);
            else if (RxFontMode == FontHeight.Half)
                fontQueryCmd.Append(CMD_FONT_HALF_SIZE);
            else
                throw new ArgumentOutOfRangeException("RxFontMode");

            fontQueryCmd.Append(CMD_END);

            _receiveJob = new RxSXFontComJob(Encoding.GetEncoding(_codePage).GetBytes(fontQueryCmd.ToString()));
            // The receive job takes the protocol's response timeout.
            _receiveJob.ResponseToutms = ResponseToutms;
            jobList.Add(_receiveJob);

            return jobList;
        }

        private bool ParseResponse()
        {
            // binary font
            byte[] charSet = BinAsciiConverter.ToBinary(_receiveJob.Response);

            // download the SXCpuFont Header in BINARY Format to verify that enough binary data is available.
            int sxCpuFontHeaderBytes = SXCpuCharacterSetConverter.SXCpuHeaderBytes;
            // A response too short to hold a header is invalid rather than an error.
            if (charSet.Length < sxCpuFontHeaderBytes)
                return false;

            // get the SXCpuFontHeader to verify the font width and count of characters
            CharsetHeaderSXCpu header;
            try
            {
                header = SXCpuCharacterSetConverter.ToSXCpuHeader(charSet, 0, sxCpuFontHeaderBytes);
            }
            catch (ArgumentException)
            {
                return false;
            }

            int charSetByte = SXCpuCharacterSetConverter.CalcCharSetBytes(header);

            // The response must hold at least the length its own header announces.
            if (charSet.Length < charSetByte)
                return false;

            SXCharacterSet charSetBGA = new SXCharacterSet();
            SXCpuCharacterSetConverter converter = new SXCpuCharacterSetConverter(charSetBGA);
            // The whole binary response is converted, including any bytes past the announced
            // length.
            converter.ToPCFormat(charSet, 0, charSet.Length);
            // On success the received set replaces the current CharacterSet and its send bytes;
            // on failure the old one stays.
            CharacterSet = charSetBGA;
            return true;
        }
    }
}
