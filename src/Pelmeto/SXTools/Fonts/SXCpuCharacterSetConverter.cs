using System;
using System.Runtime.InteropServices;
using System.IO;
using Pelmeto.SXTools.Fonts;

namespace Pelmeto.SXTools.Fonts {
	
	/// <summary>
	/// Converts sx_cpu font charakter set format to pc system format
	/// </summary>
	public class SXCpuCharacterSetConverter {
		/// <summary>
		/// Set once in the constructor and never null, so every conversion reads and writes this
		/// same character set.
		/// </summary>
		private SXCharacterSet _sxCharacterSet;
		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="characterSet">a OFFSET font set do convert from / to</param>
		public SXCpuCharacterSetConverter(SXCharacterSet characterSet) {
			// Every conversion method uses the set without checking it again, so a null is
			// rejected here.
			if(characterSet == null) {
				throw new ArgumentNullException("characterSet");
			}
			this._sxCharacterSet = characterSet;
		}

		/// <summary>
		/// Serialize char set in sx_cpu format
		/// </summary>
		/// <returns></returns>
		public byte[] ToSXCpuFormat() {
			// raw values
			// -----------
			
			// charSet: characters x_width, height and set width
			this._sxCharacterSet.CalcCharacterWidth();
			// offset charSet: header
			CharsetHeader offsetHeader = this._sxCharacterSet.Header;
			// cpu charSet: character height in byte
			int charHeightByte = (this._sxCharacterSet.Height == FontHeight.Half ? 8 : 16) / 8;
			// cpu charSet: proportional space width in columns	
			int propSpaceWidth = 0;
			// Mono fonts get no padding columns, so the padding buffer below is empty and writes
			// nothing.
			if(this._sxCharacterSet.Spacing == FontSpacing.Proprotional) {
				propSpaceWidth = this._sxCharacterSet.PropSpaceWidth;
			}
			// cpu charSet: prop space buffer
			byte[] propSpacebuffer = new byte[propSpaceWidth * charHeightByte];
			// cpu charSet: header
			CharsetHeaderSXCpu cpuHeader = this.ToCpuHeader(offsetHeader, propSpaceWidth);
			
			// size of buffers and streams
			// -----------------------------
			
			// cpu charSet: size of all charset bytes
			int charSetBytes = charHeightByte * (offsetHeader.xPixel + propSpaceWidth) * this._sxCharacterSet.CharacterCount;
			// cpu charSet: size of all widths bytes
			int charWidthsBytes = this._sxCharacterSet.CharacterCount;
			// cpu charSet: size of total font in bytes
			int fontBytes = 
				Marshal.SizeOf(cpuHeader) 	// header	
				+ charSetBytes		// character set
				+ charWidthsBytes;  // character widths
			
			// allocate cpu charSet buffer
			byte[] cpuCharSet = new byte[fontBytes];
			
			// serialize cpu font
			using(MemoryStream outStream = new MemoryStream(fontBytes)) {
				// serialize 
				// ----------- 
				// serialize header
				CharsetHeaderSXCpuFormatter sxCpuFormatter = new CharsetHeaderSXCpuFormatter();
				// The header goes first because ToSXCpuHeader and ToPCFormat expect the header
				// bytes at the start of the image.
				sxCpuFormatter.Serialize(outStream, cpuHeader);
				
				// serialize character set
				for(int charCode = this._sxCharacterSet.StartMapping; charCode <= this._sxCharacterSet.EndMapping; charCode++) {
					// character set
					this.SerializeCharMatrix(outStream, this._sxCharacterSet.GetCharacterReference(charCode));
					// serialize proportional space
					outStream.Write(propSpacebuffer, 0, propSpacebuffer.Length);
				}
				
				// serialize character widths
				for(int charCode = this._sxCharacterSet.StartMapping; charCode <= this._sxCharacterSet.EndMapping; charCode++) {
					// The widths block follows all the character matrices, giving one byte per
					// code from StartMapping to EndMapping.
					this.SerializeCharWidth(outStream, this._sxCharacterSet.GetCharacterWidth(charCode));
				}

				// stream postconditions
				if(outStream.Length != outStream.Capacity) {
					// The stream was created with capacity fontBytes, so a different length means
					// the characters written disagree with the size worked out above.
					throw new IOException("charSetStream error");
				}

				
				// create buffer return value
				// -----------------------
				outStream.Seek(0, SeekOrigin.Begin);
				// Copies the finished image out; a short read means the stream holds fewer bytes
				// than the buffer.
				if(outStream.Read(cpuCharSet, 0, cpuCharSet.Length) != cpuCharSet.Length) {
					throw new IOException("charSetBuffer error");
				}
			}
			
			// return value
			return cpuCharSet;
		}
		
		/// <summary>
		/// Convert absract header to cpu header
		/// </summary>
		/// <param name="header">abstract header</param>
		/// <param name="propSpaceColumns">proportional space columns to be written in Dta</param>
		/// <returns>cpu header</returns>
		private CharsetHeaderSXCpu ToCpuHeader(CharsetHeader header, int propSpaceColumns) {
            // The checks below keep each value inside the range of its cpu field, so the Convert
            // calls cannot overflow on these values alone.
            if (header.charCount < 0 || header.charCount > 256)  {
                throw new ArgumentOutOfRangeException("header.charCount");
            }
            if (header.startMapping < 0 || header.startMapping > 255)
            {
                throw new ArgumentOutOfRangeException("header.startMapping");
            }
            if (header.endMapping < 0 || header.endMapping > 255)
            {
                throw new ArgumentOutOfRangeException("header.endMapping");
            }
            if (header.xPixel < 0 || header.xPixel > 255)
            {
                throw new ArgumentOutOfRangeException("header.xPixel");
            }
            if (header.yPixel < 0 || header.yPixel > 255)
            {
                throw new ArgumentOutOfRangeException("header.yPixel");
            }
			
			CharsetHeaderSXCpu retVal;
			// A count of 256 still fits here because charCount is converted to a 16-bit field.
			retVal.charCount = Convert.ToUInt16(header.charCount);
			retVal.startMapping = Convert.ToByte(header.startMapping);
			retVal.endMapping = Convert.ToByte(header.endMapping);
			// The padding columns are included in the stored width, for example xPixel 10 with 2
			// padding columns is stored as 12. ToHeader subtracts them again when reading.
			retVal.xPixel = Convert.ToByte(header.xPixel + propSpaceColumns);
			retVal.yPixel = Convert.ToByte(header.yPixel);
            // Any spacing other than Mono is written as 0, which the reader treats as
            // proportional.
            retVal.monoSpaced = (header.fontSpacing == (uint)FontSpacing.Mono) ? (byte)1 : (byte)0;
			
			return retVal;
		}
		
		/// <summary>
		/// Serialize one character into stream
		/// </summary>
		/// <param name="stream">target stream</param>
		/// <param name="characterMatrix">x-y character matrix</param>
		private void SerializeCharMatrix(Stream stream, bool[][] characterMatrix) {
            if (characterMatrix == null)
            {
                // A missing matrix is reported as out of range rather than as null.
                throw new ArgumentOutOfRangeException("characterMatrix");
            }
			int yPixel = 0;
			if(this._sxCharacterSet.Height == FontHeight.Half) {
				yPixel = 8;
			} else if(this._sxCharacterSet.Height == FontHeight.Full) {
				yPixel = 16;
			} else {
				// Only Half (8 rows) and Full (16 rows) can be written; any other height stops the
				// whole export.
				throw new ArgumentOutOfRangeException("_sxCharacterSet.Hight");
			}


			// store bit array
			BitArray bitArray = new BitArray(yPixel);
			// process each character row by row (horiziontal scan lines)
			for(int x = 0; x < this._sxCharacterSet.Header.xPixel; x++) {
				// The same bit array is reused for every column, so it has to be cleared or bits
				// from the previous column stay set.
				bitArray.Clear();
				// process current row
				for(int y = 0; y < this._sxCharacterSet.Header.yPixel; y++) {
					// The matrix is indexed [row][column], and each column is packed vertically,
					// one bit per row.
					if(characterMatrix[y][x]) {
						bitArray[y] = true;
					}
				}
				// write out character row
				if(this._sxCharacterSet.Height == FontHeight.Half) {
					// write bytes
					stream.WriteByte(bitArray.GetByte(0));
				} else if(this._sxCharacterSet.Height == FontHeight.Full) {
					// write bytes, 
					stream.WriteByte(bitArray.GetByte(1));
					// For 16-row fonts the high byte is written before the low byte.
					// DeserializeCharMatrix reads the two bytes in that same order.
					stream.WriteByte(bitArray.GetByte(0));
				}
			}
			
			
		}
		
		/// <summary>
		/// Serialize one character into stream
		/// </summary>
		/// <param name="stream">target stream</param>
		/// <param name="charWidth">width of character</param>
		private void SerializeCharWidth(Stream stream, int charWidth) {
			// Throws OverflowException if the width is outside 0 to 255.
			byte width = Convert.ToByte(charWidth);
			if(this._sxCharacterSet.Spacing == FontSpacing.Proprotional) {
				// a blank is equal to one x-row correspondending to characters height
				if(width == 0) {
					// An empty glyph in a proportional font is given PropBlankWidth, so a blank
					// still takes up space on the display.
					width += (byte)(this._sxCharacterSet.PropBlankWidth);
				}
				// add original proportional space 
				width += (byte)this._sxCharacterSet.PropSpaceWidth;
			}
			// serialize
			stream.WriteByte(width);
		}
		#region static methods and properties
		/// <summary>
		/// The size of the marshalled cpu header struct, which is the byte offset where the
		/// character data begins.
		/// </summary>
		public static int SXCpuHeaderBytes {
			get {
				return Marshal.SizeOf(typeof(CharsetHeaderSXCpu));
			}
		}
		
		/// <summary>
		/// Compute size of SXCpu char set
		/// </summary>
		/// <param name="header">sxCpu header</param>
		/// <returns>bytes size</returns>
		public static int CalcCharSetBytes(CharsetHeaderSXCpu header) {
			// size of all charset bytes
			int charSetBytes =  (header.yPixel <= 8 ? 8 : 16) / 8 * header.xPixel * header.charCount;
			// size of all widths bytes
			int charWidthsBytes = header.charCount;
			// size of total font in bytes
			int fontBytes = 
				Marshal.SizeOf(typeof(CharsetHeaderSXCpu)) 	// header
				+ charSetBytes		// character set
				+ charWidthsBytes;  // character widths
			
			// The sum is header plus matrices plus one width byte for each character.
			return fontBytes;
		}
		
		/// <summary>
		/// a char set from sxCpu ram image to sxCpu abstract header
		/// </summary>
		/// <param name="buffer">ram image</param>
		/// <param name="offset">offset in buffer</param>
		/// <param name="length">length of the data to be converted</param>
		/// <returns>abstract char set</returns>
		public static CharsetHeaderSXCpu ToSXCpuHeader(byte[] buffer, int offset, int length) {
            // The checks below mirror ToPCFormat so that this method can also be called on its
            // own.
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
			
			if(offset < 0) {
				throw new ArgumentOutOfRangeException("offset <0");
			}
			if(length < 0) {
				throw new ArgumentOutOfRangeException("length <0");
			}
			if((buffer.Length - offset) < length) {
				throw new ArgumentOutOfRangeException("length");
			}
			// A slice shorter than the header cannot be deserialized, so it is rejected before
			// reading.
			if(length < SXCpuHeaderBytes) {
                throw new ArgumentOutOfRangeException("length", "minimum length: " + SXCpuHeaderBytes.ToString());
			}
			
			// deserialize byte[] into sxcpu header
			CharsetHeaderSXCpu retVal;
			// The stream covers only the requested slice of the buffer, so reading never goes past
			// offset+length.
			using(MemoryStream stream = new MemoryStream(buffer, offset, length)) {
				CharsetHeaderSXCpuFormatter sxCpuFormatter = new CharsetHeaderSXCpuFormatter();
				retVal = (CharsetHeaderSXCpu)sxCpuFormatter.Deserialize(stream);
			}
			
			// validate header
			if(!ValidateSXCpuHeader(retVal)) {
				// Both arguments are messages, and "buffer" ends up as the message text.
				throw new ArgumentException("buffer", "Invalid bytes");
			}
			
			return retVal;
		}
		
		/// <summary>
		/// a char set from sxCpu ram image to sxCpu abstract header. The full length of buffer is converted
		/// </summary>
		/// <param name="buffer">ram image</param>
		/// <returns>abstract char set</returns>
		public static CharsetHeaderSXCpu ToSXCpuHeader(byte[] buffer) {
			// Throws NullReferenceException when buffer is null, before the range checks are
			// reached.
			return ToSXCpuHeader(buffer, 0, buffer.Length);
		}
		
		#endregion
		
		#region nonstatic Methods
		/// <summary>
		/// Converts an sx_cpu format font read from buffer to a pc_format font in the character set
		/// </summary>
		/// <param name="buffer">buffer to read from</param>
		/// <param name="offset">position in the buffer</param>
		/// <param name="length">bytes are read from the buffer</param>
		public void ToPCFormat(byte[] buffer, int offset, int length) {
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
			
			if(offset < 0) {
				throw new ArgumentOutOfRangeException("offset <0");
			}
		
			if(length < 0) {
				throw new ArgumentOutOfRangeException("length <0");
			}
			if((buffer.Length - offset) < length) {
				throw new ArgumentOutOfRangeException("length");
			}
			
			// deserialize font header
			CharsetHeaderSXCpu cpuFontHeader = SXCpuCharacterSetConverter.ToSXCpuHeader(buffer, offset, length);

			// create off set typ char set with the converted CPU CharsetHeader
			this._sxCharacterSet.Create(this.ToHeader(cpuFontHeader));

			// calc input line offset
			int charHeightByte = (this._sxCharacterSet.Height == FontHeight.Half ? 1 : 2);
			// These padding columns match the ones ToHeader removed from xPixel, 1 for 8-row fonts
			// and 2 for taller ones.
			int propSpaceColumns = 0; // mono
			if(cpuFontHeader.monoSpaced != 1) {
				propSpaceColumns = (cpuFontHeader.yPixel <= 8 ? 1 : 2);
			}
			
			// put stream on first char
			using(MemoryStream mStream = new MemoryStream(buffer, SXCpuCharacterSetConverter.SXCpuHeaderBytes + offset, length - SXCpuCharacterSetConverter.SXCpuHeaderBytes)) {
				// The width bytes at the end of the image are never read; the widths are
				// recalculated from the pixels afterwards.
				for(int charCode = this._sxCharacterSet.StartMapping; charCode <= this._sxCharacterSet.EndMapping; charCode++)	{
					// convert single char
					this.DeserializeCharMatrix(mStream, this._sxCharacterSet.GetCharacterReference(charCode));
					// skip proportional space
					mStream.Position += (propSpaceColumns * charHeightByte);

				}
			}
			// set my character widths
			this._sxCharacterSet.CalcCharacterWidth();

		}
		
		/// <summary>
		/// Converts an sx_cpu format font read from buffer to a pc_format font in the character set
		/// </summary>
		/// <param name="buffer">buffer to read from</param>
		public void ToPCFormat(byte[] buffer) {
			this.ToPCFormat(buffer, 0, buffer.Length);
		}
		
		/// <summary>
		/// Deserialize one sxCpu charachter matrix from stream
		/// </summary>
		/// <param name="stream">source byte stream</param>
		/// <param name="characterMatrix">target character matrix</param>
		private void DeserializeCharMatrix(Stream stream, bool[][] characterMatrix) {
            // As in SerializeCharMatrix, null is reported as out of range.
            if (characterMatrix == null)
            {
                throw new ArgumentOutOfRangeException("characterMatrix");
            }
			
			// store bit array
			BitArray bitArray = new BitArray((this._sxCharacterSet.Height == FontHeight.Half ? 1 : 2) * 8);
			// process each character row by row (horizontal scan lines)
			for(int x = 0; x < this._sxCharacterSet.Header.xPixel; x++) {
				// read current 2 or 1 bytes
				if(this._sxCharacterSet.Height == FontHeight.Half) {
					// For Half height a single byte is read directly into the bit array's storage.
					if(stream.Read(bitArray.ByteArray, 0, bitArray.ByteArray.Length)!= bitArray.ByteArray.Length) {
						throw new IOException();
					}
				} else if(this._sxCharacterSet.Height == FontHeight.Full) {
					int btemp;
					// ReadByte returns -1 at the end of the stream, which means the image is
					// shorter than its header says.
					if((btemp = stream.ReadByte()) == -1) {
						throw new IOException();
					}
					// The first byte is the high byte, matching the write order in
					// SerializeCharMatrix.
					bitArray.ByteArray[1] = (byte)btemp;
					if((btemp = stream.ReadByte()) == -1) {
						throw new IOException();
					}
					bitArray.ByteArray[0] = (byte)btemp;
				} else {
					throw new ArgumentOutOfRangeException("_sxCharacterSet.Hight");
				}

				
				// process current row
				for(int y = 0; y < this._sxCharacterSet.Header.yPixel; y++) {
					// Only yPixel rows are copied, so any padding bits beyond the font height are
					// dropped.
					characterMatrix[y][x] = bitArray[y];
				}
			}
			
		}
		
		/// <summary>
		/// convert sxCpuheadert to off set font header
		/// </summary>
		/// <param name="sxcpuHeader"></param>
		/// <returns>abstract char set header</returns>
		private CharsetHeader ToHeader(CharsetHeaderSXCpu sxcpuHeader) {
			// This reverses ToCpuHeader, taking the padding columns back out of the stored width.
			CharsetHeader retVal = new CharsetHeader();
			retVal.charCount = sxcpuHeader.charCount;
			retVal.startMapping = sxcpuHeader.startMapping;
			retVal.endMapping = sxcpuHeader.endMapping;
			// porportional space
			int propSpaceColumns = 0;
			if(sxcpuHeader.monoSpaced != 1) {
				// Padding is 1 column for fonts of 8 or fewer rows and 2 otherwise. For example, a
				// stored width of 12 at 16 rows becomes 10.
				propSpaceColumns = (sxcpuHeader.yPixel <= 8 ? 1 : 2);
                retVal.fontSpacing = (uint)FontSpacing.Proprotional;
            } else {
                retVal.fontSpacing = (uint)FontSpacing.Mono;
			}
			// A stored width smaller than the padding gives a negative xPixel here.
			retVal.xPixel = sxcpuHeader.xPixel - propSpaceColumns;
			retVal.yPixel = sxcpuHeader.yPixel;
            // Applied after the size fields are set.
            SXCharacterSet.SetAcalaLikeBorder(ref retVal);
			return retVal;
		}
		
		/// <summary>
		/// validates an sxCpu charset header
		/// </summary>
		/// <param name="sxcpuHeader">sxcpuHeader to validate</param>
		/// <returns>valid or not</returns>
		private static bool ValidateSXCpuHeader(CharsetHeaderSXCpu sxcpuHeader) {
			// The count must equal the inclusive mapping range, for example 32..127 gives 96.
			if(sxcpuHeader.charCount < 0 || sxcpuHeader.charCount > 256) {
				return false;
			}
			
			// This has to be checked before the count comparison, so that an inverted range is
			// rejected here.
			if(sxcpuHeader.startMapping > sxcpuHeader.endMapping) {
				return false;
			}
			if(sxcpuHeader.charCount != (sxcpuHeader.endMapping - sxcpuHeader.startMapping + 1)) {
				return false;
			}
			
			// Only 0 and 1 are accepted, because the reader treats any value other than 1 as
			// proportional.
			if(sxcpuHeader.monoSpaced != 0 && sxcpuHeader.monoSpaced != 1) {
				return false;
			}
			
			// The stored width includes the padding columns, so up to 22 columns are allowed.
			if(sxcpuHeader.xPixel < 0 || sxcpuHeader.xPixel > 22) {
				return false;
			}
			// At most 16 rows, which is the two-byte column form.
			if(sxcpuHeader.yPixel < 0 || sxcpuHeader.yPixel > 16) {
				return false;
			}
			
			return true;
		}
		#endregion
	}
}
