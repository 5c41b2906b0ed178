/*
 * Packs a fixed number of bits into a byte array, with bit n stored in byte n/8 at bit position
 * n%8, counted from the least significant bit. NumBits bounds the indexer and ToArray, and it may
 * be smaller than the array's capacity. GetByte, SetByte and Clear work on whole bytes regardless
 * of NumBits. Assigning ByteArray adopts the given array itself and resets NumBits to its full
 * capacity.
 */
using System;

namespace Pelmeto.SXTools
{
    public sealed class BitArray
    {
        private byte[] _byteArray;
        private int _numBits;

        public BitArray(int numBits)
        {
            if (numBits < 0)
            {
                throw  new ArgumentOutOfRangeException("numBits", numBits.ToString(), "numBits must by >= 0");
            }

            _numBits = numBits;

            // Rounds up to whole bytes: 0 bits need 0 bytes, and 9 bits need 2.
            _byteArray = new byte[(_numBits + 7) / 8];
        }

        public BitArray(byte[] byteArray, int numBits)
        {
            if (byteArray == null)
            {
                throw new ArgumentNullException("byteArray");
            }

            if (numBits < 0)
            {
                throw new ArgumentOutOfRangeException("numBits", numBits.ToString(), "numBits must by >= 0");
            }

            // ByteArray must be set first because its setter resets the bit count to Length*8. The
            // NumBits setter then checks numBits against that new length; for example, 3 bytes
            // allow at most 24 bits.
            this.ByteArray = byteArray;
            this.NumBits = numBits;
        }

        public bool this[int bitPos]
        {
            get
            {
                if (bitPos < 0 || bitPos >= _numBits)
                {
                    throw new ArgumentOutOfRangeException("bitPos");
                }
                // Bit 10 reads byte 1 under the mask 1 << 2 = 0x04.
                return ((_byteArray[bitPos / 8] & (1 << (bitPos % 8))) != 0);
            }
            set
            {
                if((bitPos < 0) || (bitPos >= _numBits)){
                    throw new ArgumentOutOfRangeException("bitPos");
                }

                if (value)
                {
                    _byteArray[bitPos / 8] = (byte)(_byteArray[bitPos / 8] | (1 << (bitPos % 8)));
                }
                else
                {
                    // ANDing with the inverted mask clears only the addressed bit and leaves the
                    // other seven bits of the byte unchanged.
                    _byteArray[bitPos / 8] = (byte)(_byteArray[bitPos / 8] & ~(1 << (bitPos % 8)));
                }  
                
            }
        }

        /// <summary>
        /// Returns the array held, not a copy, so writes to it change the bits the indexer sees.
        /// </summary>
        public byte[] ByteArray
        {
            get
            {
                return _byteArray;
            }
            set
            {
                _byteArray = value;
                _numBits = _byteArray.Length * 8;
            }
        }
        public int NumBits
        {
            get
            {
                return _numBits;
            }
            set
            {
                if (value > (this._byteArray.Length * 8) || value < 0)
                {
                    throw new ArgumentOutOfRangeException("NumBits");
                }
                else
                {
                    _numBits = value;
                }
                    
            }
        }

        public byte GetByte(int bytePos)
        {
            if((bytePos<0) || bytePos>=_byteArray.Length){
                throw new ArgumentOutOfRangeException("bytePos");
            }

            return _byteArray[bytePos];
        }

        public void SetByte(int bytePos,byte value)
        {
            if ((bytePos < 0) || bytePos >= _byteArray.Length)
            {
                throw new ArgumentOutOfRangeException("bytePos");
            }

            _byteArray[bytePos]=value;
        }

        /// <summary>
        /// Zeroes every byte but keeps NumBits as it was.
        /// </summary>
        public void Clear()
        {
            Array.Clear(_byteArray, 0, _byteArray.Length);
        }

        public bool[] ToArray()
        {
            bool[] bitArray=new bool[this.NumBits];

            for (int i = 0; i < NumBits; i++)
            {
                bitArray[i] = this[i];
            }

            return bitArray;
        }
    }
}
