/*
 * Reads and writes charset header structs as fixed byte layouts on a stream through the IFormatter
 * interface. CharsetHeaderFormatter stores eight 32-bit fields in little-endian order and converts
 * them by hand with its private helpers. CharsetHeaderSXCpuFormatter stores a 2-byte count and
 * five single bytes, using BitConverter and the stream's byte methods. Each Deserialize reads
 * fields in exactly the order its Serialize writes them, so changing one order without the other
 * corrupts every later field. The binder, context and surrogate selector members throw on any
 * access.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;

namespace Pelmeto.SXTools.Fonts
{
    internal class CharsetHeaderFormatter : System.Runtime.Serialization.IFormatter
    {
        #region IFormatter Members

        /// <summary>
        /// The formatters only read and write their own struct, so these IFormatter members throw
        /// NotSupportedException on both get and set.
        /// </summary>
        public System.Runtime.Serialization.SerializationBinder Binder
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public System.Runtime.Serialization.StreamingContext Context
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public object Deserialize(System.IO.Stream serializationStream)
        {
            // Fails with IOException before reading anything when fewer bytes remain than the
            // marshalled size of CharsetHeader.
            int headerSize = Marshal.SizeOf(typeof(CharsetHeader));
            if ((serializationStream.Length - serializationStream.Position) < headerSize)
            {
                throw new IOException();
            }

            CharsetHeader tempHeader;
            // One 4-byte buffer is reused for every field, and each value is converted before the
            // next Read overwrites it.
            byte[] buff = new byte[4];
            serializationStream.Read(buff, 0, buff.Length);
            tempHeader.charCount = this.ByteArrayToInt32(buff);
            serializationStream.Read(buff, 0, buff.Length);
            tempHeader.xPixel = this.ByteArrayToInt32(buff);
            serializationStream.Read(buff, 0, buff.Length);
            tempHeader.yPixel = this.ByteArrayToInt32(buff);
            serializationStream.Read(buff, 0, buff.Length);
            tempHeader.lBorder = this.ByteArrayToInt32(buff);
            serializationStream.Read(buff, 0, buff.Length);
            tempHeader.rBorder = this.ByteArrayToInt32(buff);
            serializationStream.Read(buff, 0, buff.Length);
            tempHeader.startMapping = this.ByteArrayToInt32(buff);
            serializationStream.Read(buff, 0, buff.Length);
            tempHeader.endMapping = this.ByteArrayToInt32(buff);
            serializationStream.Read(buff, 0, buff.Length);
            // fontSpacing is the only unsigned field, so it goes through the UInt32 converter.
            tempHeader.fontSpacing = this.ByteArrayToUInt32(buff);

            return tempHeader;
            
        }
        /// <summary>
        /// Serializes a CharsetHeader-Struct to the given stream.
        /// </summary>
        public void Serialize(System.IO.Stream serializationStream, object graph)
        {
            // Any object other than a boxed CharsetHeader, including null, is rejected before
            // anything is written.
            if (!(graph is CharsetHeader))
            {
                throw new ArgumentException("Incorrect Type");
            }

            CharsetHeader tempHeader=(CharsetHeader)graph;

            // Writes the eight fields as 32 bytes, in the same order Deserialize reads them.
            serializationStream.Write(this.Int32ToByteArray(tempHeader.charCount), 0, 4);
            serializationStream.Write(this.Int32ToByteArray(tempHeader.xPixel), 0, 4);
            serializationStream.Write(this.Int32ToByteArray(tempHeader.yPixel), 0, 4);
            serializationStream.Write(this.Int32ToByteArray(tempHeader.lBorder), 0, 4);
            serializationStream.Write(this.Int32ToByteArray(tempHeader.rBorder), 0, 4);
            serializationStream.Write(this.Int32ToByteArray(tempHeader.startMapping), 0, 4);
            serializationStream.Write(this.Int32ToByteArray(tempHeader.endMapping), 0, 4);
            serializationStream.Write(this.UInt32ToByteArray(tempHeader.fontSpacing), 0, 4);

        }

        public System.Runtime.Serialization.ISurrogateSelector SurrogateSelector
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        /// <summary>
        /// Little-endian: 0x01020304 becomes the bytes 04 03 02 01, lowest byte first.
        /// </summary>
        private byte[] Int32ToByteArray(int value)
        {
            byte[] buff = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                buff[i] = (byte)((value >> (i * 8)) & 0xFF);
            }

            return buff;
        }

        private byte[] UInt32ToByteArray(uint value)
        {
            byte[] buff = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                buff[i] = (byte)((value >> (i * 8)) & 0xFF);
            }

            return buff;
        }

        /// <summary>
        /// Shifts each byte back into place and adds them. A top byte of 0x80 or more lands in the
        /// sign bit, so bytes FF FF FF FF read back as -1, matching Int32ToByteArray.
        /// </summary>
        private int ByteArrayToInt32(byte[] buffer)
        {
            if (buffer.Length != 4)
            {
                throw new ArgumentException();
            }

            int temp = 0;

            for (int i = 0; i < 4; i++)
            {
                // buffer[i] is promoted to int before the shift, so byte 3 moves into bits 24 to
                // 31.
                temp = temp + (buffer[i] << (i * 8));
            }

            return temp;
        }

        private uint ByteArrayToUInt32(byte[] buffer)
        {
            if (buffer.Length != 4)
            {
                throw new ArgumentException();
            }

            uint temp = 0;

            for (int i = 0; i < 4; i++)
            {
                temp = temp + ((uint)buffer[i] << (i * 8));
            }

            return temp;
        }

    }

    /// <summary>
    /// Reads and writes a CharsetHeaderSXCpu-Struct from and to a stream.
    /// </summary>
    internal class CharsetHeaderSXCpuFormatter : System.Runtime.Serialization.IFormatter
    {
        #region IFormatter Members

        public System.Runtime.Serialization.SerializationBinder Binder
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public System.Runtime.Serialization.StreamingContext Context
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public object Deserialize(System.IO.Stream serializationStream)
        {
            // Applies the same guard as the other formatter, measured against the marshalled size
            // of CharsetHeaderSXCpu.
            int headerSize = Marshal.SizeOf(typeof(CharsetHeaderSXCpu));
            if ((serializationStream.Length - serializationStream.Position) < headerSize)
            {
                throw new IOException();
            }

            CharsetHeaderSXCpu tempHeader;
            byte[] buff = new byte[2];
            serializationStream.Read(buff, 0, buff.Length);
            // charCount takes 2 bytes in the machine's byte order, as BitConverter uses. One byte
            // each follows for the remaining five fields, making 7 bytes in all.
            tempHeader.charCount = BitConverter.ToUInt16(buff,0);
            // ReadByte returns -1 at the end of the stream, and Convert.ToByte rejects that with
            // OverflowException.
            tempHeader.xPixel = Convert.ToByte(serializationStream.ReadByte());
            tempHeader.yPixel = Convert.ToByte(serializationStream.ReadByte());
            tempHeader.startMapping = Convert.ToByte(serializationStream.ReadByte());
            tempHeader.endMapping = Convert.ToByte(serializationStream.ReadByte());
            tempHeader.monoSpaced = Convert.ToByte(serializationStream.ReadByte());
   
            return tempHeader;
        }

        public void Serialize(System.IO.Stream serializationStream, object graph)
        {
            if (!(graph is CharsetHeaderSXCpu))
            {
                throw new ArgumentException("Incorrect Type");
            }

            CharsetHeaderSXCpu tempHeader = (CharsetHeaderSXCpu)graph;

            // Writes the first two bytes of charCount from BitConverter.GetBytes, in the machine
            // byte order the reader expects, then the five single-byte fields.
            serializationStream.Write(BitConverter.GetBytes(tempHeader.charCount), 0, 2);
            serializationStream.WriteByte(tempHeader.xPixel);
            serializationStream.WriteByte(tempHeader.yPixel);
            serializationStream.WriteByte(tempHeader.startMapping);
            serializationStream.WriteByte(tempHeader.endMapping);
            serializationStream.WriteByte(tempHeader.monoSpaced);
 
        }

        public System.Runtime.Serialization.ISurrogateSelector SurrogateSelector
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

    }
}
