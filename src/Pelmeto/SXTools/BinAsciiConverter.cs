/*
 * Converts bytes to and from their hexadecimal text form, with each byte becoming two ASCII digit
 * bytes, high nibble first. ToAscii splits every input byte with HighNibble and LowNibble and maps
 * each half through AsciiNibble. ToBinary reverses this by mapping each pair of characters through
 * BinNibble and merging the two halves into one byte. Output digits are uppercase, while input
 * accepts either case.
 */
using System;
using System.Text;

namespace Pelmeto.SXTools
{
    public static class BinAsciiConverter
    {
        private static byte HighNibble(byte val)
        {
            return (byte)((val >> 4) & 0x0F);
        }

        private static byte LowNibble(byte val)
        {
            return (byte)((val >> 0) & 0x0F);
        }

        /// <summary>
        /// Maps 0..9 to '0'..'9' (0x30..0x39) and 10..15 to 'A'..'F' (0x41..0x46); the mask keeps
        /// only the low four bits, so any input yields a valid digit.
        /// </summary>
        private static byte AsciiNibble(byte nibble)
        {
            nibble &= 0x0F;

            return (byte)((nibble < 0x0A) ? nibble + 0x30 : (nibble-0x0A)+0x41 );
        }

        /// <summary>
        /// Reverses AsciiNibble for '0'-'9', 'A'-'F' and 'a'-'f'. Each range test overwrites hex
        /// only on a match, so any other byte comes back as 0 rather than throwing.
        /// </summary>
        private static byte BinNibble(byte nibble)
        {
            byte hex=0;
            hex = (byte)(((nibble >= 0x30) && (nibble <= 0x39)) ? nibble-0x30 : hex);
            hex = (byte)(((nibble >= 0x41) && (nibble <= 0x46)) ? nibble - 0x41+0x0A : hex);
            hex = (byte)(((nibble >= 0x61) && (nibble <= 0x66)) ? nibble - 0x61+0x0A : hex);
            return hex;
        }
        /// <summary>
        /// Bin > Ascii
        /// </summary>
        public static byte[] ToAscii(byte[] binBuffer,int offset,int length)
        {
            if (binBuffer == null)
            {
                throw new ArgumentNullException("binBuffer");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset <0");
            }

            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length <0");
            }

            // Rejects a range that runs past the end; for example, a 10-byte buffer with offset 8
            // allows a length of 2 at most.
            if ((binBuffer.Length - offset) < length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            // Each input byte produces two characters; for example, 0x3C becomes '3','C' (0x33,
            // 0x43).
            byte[] buff = new byte[2*length];
            byte high, low;
            int buffIndex = 0;
            for (int i = offset; i < (offset + length); i++)
            {
                high = AsciiNibble(HighNibble(binBuffer[i]));
                low = AsciiNibble(LowNibble(binBuffer[i]));
                buff[buffIndex++] = high;
                buff[buffIndex++] = low;
            }

            return buff;
        }

        public static byte[] ToAscii(byte[] binBuffer)
        {
            return ToAscii(binBuffer, 0, binBuffer.Length);
        }

        /// <summary>
        /// Ascii > Bin
        /// </summary>
        public static byte[] ToBinary(byte[] asciiBuffer, int offset, int length)
        {
            if (asciiBuffer == null)
            {
                throw new ArgumentNullException("asciiBuffer");
            }

            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset <0");
            }

            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length <0");
            }

            if ((asciiBuffer.Length - offset) < length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            // Each output byte needs two characters, so an odd count would leave a lone nibble.
            if ((length % 2) != 0)
            {
                throw new ArgumentException("length %2");
            }
            
            byte[] buff = new byte[length/2];
            byte high, low, temp;
            int asciiIndex = offset;
            int binIndex = 0;

            while (asciiIndex < (offset + length))
            {
                high = asciiBuffer[asciiIndex++];
                low = asciiBuffer[asciiIndex++];
                high = BinNibble(high);
                // Both halves are padded with ones so the AND keeps the bits of each. For "4A",
                // high 4 becomes 0x40 then 0x4F, low 10 becomes 0xFA, and 0x4F & 0xFA gives 0x4A.
                high <<= 4;
                high |= 0x0F;
                temp = BinNibble(low);
                temp |= 0xF0;
                buff[binIndex++] = (byte)(high & temp);
            }

            return buff;
        }

        public static byte[] ToBinary(byte[] asciiBuffer)
        {
            return ToBinary(asciiBuffer, 0, asciiBuffer.Length);
        }
    }


}
