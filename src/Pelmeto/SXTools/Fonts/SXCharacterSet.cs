/*
 * Holds a bitmap font in memory as one bool matrix per character, row first, for every mapping
 * code from StartMapping to EndMapping. Alongside the matrices it keeps a CharsetHeader, a
 * per-character width table, space and blank widths for half and full height, and a code page.
 * Load and Store read and write a file holding the header (through CharsetHeaderFormatter), then
 * every pixel as 4 bytes, the widths, the four space and blank values and the code page. The two
 * Create overloads build an empty set instead. Afterwards, GetCharacter and SetCharacter copy
 * matrices out and in by mapping code, with SetCharacter also refreshing that character's width,
 * while GetCharacterReference hands out the stored matrix itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pelmeto.SXTools;
using System.IO;

namespace Pelmeto.SXTools.Fonts
{
    public class SXCharacterSet
    {
        /// <summary>
        /// Default space and blank widths, assigned by both Create overloads; Load replaces them
        /// with the values stored in the file.
        /// </summary>
        public const int PROPSPACE_HALF_HIGHT = 1;
        public const int PROPSPACE_FULL_HIGHT = 2;

        public const int PROPBLANK_HALF_HIGHT = 4;
        public const int PROPBLANK_FULL_HIGHT = 6;

        /// <summary>
        /// Height threshold in rows: a font of up to 8 rows is half height, and anything taller is
        /// full height.
        /// </summary>
        public const int HALF_HIGHT = 8;
        public const int FULL_HIGHT = 16;

        /// <summary>
        /// Code page recorded when none is given, and set by Load when the file ends before the
        /// code page field.
        /// </summary>
        public const int CODE_PAGE_PELMETO = -1;

        private FontHeight _height;
        private CharsetHeader _charsetHeader;

        private int _propSpaceHalfHight;
        private int _propSpaceFullHight;
        protected int _propBlankHalfHight;
        protected int _propBlankFullHight;
        
        /// <summary>
        /// Holds one matrix per character, indexed by mapping code minus startMapping, with each
        /// matrix sized [yPixel][xPixel].
        /// </summary>
        protected List<bool[][]> _characterList=new List<bool[][]>();
        /// <summary>
        /// Holds each character's width at the same index as _characterList; Create and Load
        /// replace this placeholder with one entry per character.
        /// </summary>
        protected int[] _characterWidthMap = new int[1];

        public SXCharacterSet()
        {
            FontFile = string.Empty;
            CodePage = CODE_PAGE_PELMETO;
        }

        public FontHeight Height
        {
            get
            {
                return _height;
            }
        }

        public string FontFile
        {
            get;
            set;
        }

        /// <summary>
        /// Picks the half- or full-height value according to Height, and returns 0 when Height is
        /// neither.
        /// </summary>
        public int PropSpaceWidth
        {
            get
            {
                if (Height == FontHeight.Half)
                {
                    return _propSpaceHalfHight;
                }
                else if (Height == FontHeight.Full)
                {
                    return _propSpaceFullHight;
                }

                return 0;
            }
        }

        public int PropBlankWidth
        {
            get
            {
                if (Height == FontHeight.Half)
                {
                    return _propBlankHalfHight;
                }
                else if (Height == FontHeight.Full)
                {
                    return _propBlankFullHight;
                }

                return 0;
            }
        }


        /// <summary>
        /// Maps the raw header value; any value other than Mono or Proprotional reads as None.
        /// </summary>
        public FontSpacing Spacing
        {
            get
            {
                if (_charsetHeader.fontSpacing == (uint)FontSpacing.Mono)
                {
                    return FontSpacing.Mono;
                }
                else if (_charsetHeader.fontSpacing == (uint)FontSpacing.Proprotional)
                {
                    return FontSpacing.Proprotional;
                }

                return FontSpacing.None;
            }
        }

        public int LeftBorder
        {
            get
            {
                return _charsetHeader.lBorder;
            }
            set
            {
                //Left border must be non-negative and not greater than xPixels
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("LeftBorder");
                }

                // Accepts 0 through xPixel inclusive, so with xPixel 6 a border of 6 is allowed
                // and 7 throws.
                if (value <= _charsetHeader.xPixel)
                {
                    _charsetHeader.lBorder = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("LeftBorder");
                }
            }
        }

        public int RightBorder
        {
            get
            {
                return _charsetHeader.rBorder;
            }
            set
            {
                //Right border must be non-negative and not greater than xPixels
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("RightBorder");
                }

                if (value <= _charsetHeader.xPixel)
                {
                    _charsetHeader.rBorder = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("RightBorder");
                }

            }
        }

        public int CodePage
        {
            get;
            set;
        }

        /// <summary>
        /// CharsetHeader is a struct, so this returns a copy, and changing the copy does not affect
        /// the set.
        /// </summary>
        public CharsetHeader Header
        {
            get
            {
                return _charsetHeader;
            }
        }

        public int CharacterCount
        {
            get
            {
                return _characterList.Count;
            }
        }

        /// <summary>
        /// Returns the stored array itself, so writes to it change the widths that
        /// GetCharacterWidth and Store use.
        /// </summary>
        public int[] CharacterWidthMap
        {
            get
            {
                return _characterWidthMap;
            }

        }

        public int StartMapping
        {
            get
            {
                return _charsetHeader.startMapping;
            }
        }

        public int EndMapping
        {
            get
            {
                return _charsetHeader.endMapping;
            }
        }


        /// <summary>
        /// Reads the layout Store writes; with 96 characters of 6×8 pixels, the pixel section is 96
        /// × 8 × 6 × 4 bytes. Any IOException, including a missing file, empties FontFile and is
        /// rethrown. The list and header are replaced early, so a failure after the header leaves a
        /// partly loaded set.
        /// </summary>
        public virtual void Load(string filePath)
        {
          
                try{
                    CharsetHeader charsetHeader;
                    //Check if file exists (File open read throws exception)
                    using (FileStream bitStream = File.OpenRead(filePath))
                    {
                        CharsetHeaderFormatter headerFormat = new CharsetHeaderFormatter();
                        charsetHeader = (CharsetHeader)headerFormat.Deserialize(bitStream);

                        //Check consistency
                        if (charsetHeader.charCount != ((charsetHeader.endMapping - charsetHeader.startMapping) + 1))
                        {
                            throw new IOException("charCount");
                        }

                        _characterList.Clear();
                        _charsetHeader = charsetHeader;

                        _height = GetFontHeight(charsetHeader);

                        // Each pixel of a row is stored as 4 bytes, so one row of xPixel pixels is
                        // read in a single call.
                        byte[] bufferLoadCycle = new byte[(_charsetHeader.xPixel * 4)];
                        for (int i = _charsetHeader.startMapping; i <= _charsetHeader.endMapping; i++)
                        {
                            bool[][] matrix = CreateCharacterMatrix(_charsetHeader.yPixel, _charsetHeader.xPixel);
                            for (int y = 0; y < _charsetHeader.yPixel; y++)
                            {
                                if (bitStream.Read(bufferLoadCycle, 0, bufferLoadCycle.Length) != bufferLoadCycle.Length)
                                {
                                    throw new IOException("xPix count");
                                }

                                int xIndex = 0;
                                for (int w = 0; w < bufferLoadCycle.Length; w += 4)
                                {
                                    // BitConverter.ToBoolean looks only at the first of the 4
                                    // bytes, so a pixel is set when that byte is nonzero.
                                    matrix[y][xIndex++] = BitConverter.ToBoolean(bufferLoadCycle, w);
                                }

                            }

                            _characterList.Add(matrix);

                        }


                        byte[] charWidthBuffer = new byte[4];

                        _characterWidthMap = new int[_charsetHeader.charCount];
                        for (int i = 0; i < _charsetHeader.charCount; i++)
                        {
                            if (bitStream.Read(charWidthBuffer, 0, charWidthBuffer.Length) != charWidthBuffer.Length)
                            {
                                throw new IOException("charWidth");
                            }

                            _characterWidthMap[i] = BitConverter.ToInt32(charWidthBuffer, 0);
                        }

                        //Get static properties
                        byte[] buffer = new byte[4];
                        if (bitStream.Read(buffer, 0, buffer.Length) != buffer.Length)
                        {
                            throw new IOException("_propSpaceHalfHight");
                        }

                        _propSpaceHalfHight = BitConverter.ToInt32(buffer, 0);

                        if (bitStream.Read(buffer, 0, buffer.Length) != buffer.Length)
                        {
                            throw new IOException("_propSpaceFullHight");
                        }

                        _propSpaceFullHight = BitConverter.ToInt32(buffer, 0);

                        if (bitStream.Read(buffer, 0, buffer.Length) != buffer.Length)
                        {
                            throw new IOException("_propBlankHalfHight");
                        }

                        _propBlankHalfHight = BitConverter.ToInt32(buffer, 0);


                        if (bitStream.Read(buffer, 0, buffer.Length) != buffer.Length)
                        {
                            throw new IOException("_propBlankFullHight");
                        }

                        _propBlankFullHight = BitConverter.ToInt32(buffer, 0);

                        // FontFile is set before the optional code page read and is cleared again
                        // if that read fails.
                        FontFile = filePath;
                        //Codepage
                        if(bitStream.Position<bitStream.Length){
                            if (bitStream.Read(buffer, 0, buffer.Length) != buffer.Length)
                            {
                                throw new IOException("CodePage");
                            }
                            CodePage= BitConverter.ToInt32(buffer, 0);
                        }else{
                            CodePage=CODE_PAGE_PELMETO;
                        }

                    }

                

                    

                }catch(IOException){
                    FontFile = string.Empty;
                    throw;
                }
            
        }

        /// <summary>
        /// Refuses to write unless the list and the width table both hold endMapping - startMapping
        /// + 1 entries. It then recomputes all widths from the matrices so the stored widths match
        /// the pixels. FontFile changes only after the file has been written.
        /// </summary>
        public virtual void Store(string filePath)
        {
            
            //Check Integrity of object
            int charsInCharset = (_charsetHeader.endMapping - _charsetHeader.startMapping) + 1;
            if (_characterList.Count != charsInCharset)
            {
                throw new FormatException("Incorrect Header");
            }

            if (_characterWidthMap.Length != charsInCharset)
            {
                throw new FormatException("Incorrect Header");
            }
            
            try
            {
                   CalcCharacterWidth();

                    // FileMode.Create truncates an existing file, so a failure during writing can
                    // leave it incomplete.
                    using (FileStream bitStream = new FileStream(filePath, FileMode.Create))
                    {
                        CharsetHeaderFormatter headerFormat = new CharsetHeaderFormatter();
                        headerFormat.Serialize(bitStream, _charsetHeader);
                        
                        foreach (bool[][] charMatrix in _characterList)
                        {
                            for (int i = 0; i < _charsetHeader.yPixel; i++)
                            {
                                // Each pixel becomes 0 or 1 and is written as a 4-byte int, the
                                // layout Load reads back.
                                byte[] bitFields = Array.ConvertAll<bool, byte>(charMatrix[i], delegate(bool b)
                                {
                                    return b ? (byte)1 : (byte)0;
                                });

                                for (int j = 0; j < bitFields.Length; j++)
                                {
                                    bitStream.Write(BitConverter.GetBytes((int)bitFields[j]), 0, 4);
                                }
                            }
                        }

                        // BinaryWriter writes each int as 4 little-endian bytes. Disposing it also
                        // closes bitStream, so it must stay the last writer.
                        using (BinaryWriter bw = new BinaryWriter(bitStream))
                        {
                            for (int i = 0; i < _characterWidthMap.Length; i++)
                            {
                                bw.Write(_characterWidthMap[i]);
                            }

                            bw.Write(_propSpaceHalfHight);
                            bw.Write(_propSpaceFullHight);
                            bw.Write(_propBlankHalfHight);
                            bw.Write(_propBlankFullHight);
                            // The code page goes last, where Load looks for it only if bytes
                            // remain.
                            bw.Write(CodePage);                           
                        }

                    }
               

            }catch(IOException){
                throw;
            }

            FontFile = filePath;

        }

        /// <summary>
        /// Creates an empty Charset with the specified parameters
        /// </summary>
        public virtual void Create(int charWidth,int charHeight,int startMapping,int endMapping,FontSpacing spacing)
        {
            // Validates the sizes and the mapping range, then derives charCount (32..127 gives 96)
            // and takes borders from the size table in SetAcalaLikeBorder. Every character starts
            // blank with width 0 until SetCharacter or CalcCharacterWidth runs. The spacing value
            // is stored as given; one that is neither Mono nor Proprotional makes width updates
            // leave entries unchanged.
            if (charWidth <= 0)
            {
                throw new ArgumentOutOfRangeException("charWidth");
            }

            if (charHeight <= 0)
            {
                throw new ArgumentOutOfRangeException("charHeight");
            }

            if (startMapping <0)
            {
                throw new ArgumentOutOfRangeException("startMapping");
            }

            if (endMapping<0 || endMapping < startMapping)
            {
                throw new ArgumentOutOfRangeException("endMapping");
            }

            _charsetHeader.xPixel = charWidth;
            _charsetHeader.yPixel = charHeight;
            _charsetHeader.startMapping = startMapping;
            _charsetHeader.endMapping = endMapping;
            _charsetHeader.charCount = (_charsetHeader.endMapping - _charsetHeader.startMapping)+1;
            _charsetHeader.fontSpacing = (uint)spacing;

            SetAcalaLikeBorder(ref _charsetHeader);

            // Agrees with GetFontHeight: 8 rows or fewer is half height.
            _height =(charHeight <= HALF_HIGHT) ? FontHeight.Half : FontHeight.Full;


            _propSpaceHalfHight = PROPSPACE_HALF_HIGHT;
            _propSpaceFullHight=PROPSPACE_FULL_HIGHT;

            _propBlankHalfHight =   PROPBLANK_HALF_HIGHT;
            _propBlankFullHight = PROPBLANK_FULL_HIGHT;

            //Populate Charlist with empty matrices
            _characterList.Clear();

            for (int i = 0; i < _charsetHeader.charCount; i++)
            {
                bool[][] matrix =CreateCharacterMatrix(_charsetHeader.yPixel,_charsetHeader.xPixel);
                _characterList.Add(matrix);
            }

            _characterWidthMap = new int[_charsetHeader.charCount];

            CodePage = CODE_PAGE_PELMETO;
        }
        /// <summary>
        /// Creates an empty Charset from a Header
        /// </summary>
        public virtual void Create(CharsetHeader header)
        {
            // Takes charCount, spacing and borders from the header instead of deriving them. Every
            // field is checked before any state changes, so a rejected header leaves the set
            // untouched.
            if(header.xPixel<=0){
                throw new ArgumentOutOfRangeException("header.xPixel");
            }

            if(header.yPixel<=0){
                throw new ArgumentOutOfRangeException("header.yPixel");
            }

            if(header.startMapping<0){
                throw new ArgumentOutOfRangeException("header.startMapping ");
            }

            if(header.endMapping<0 || header.endMapping < header.startMapping){
                throw new ArgumentOutOfRangeException("header.endMapping");
            }

            if (header.charCount != ((header.endMapping - header.startMapping) + 1))
            {
                throw new ArgumentOutOfRangeException("header.charCount");
            }

            if((header.fontSpacing!=(uint)FontSpacing.Mono) && (header.fontSpacing!=(uint)FontSpacing.Proprotional)){
                throw new ArgumentOutOfRangeException("header.fontSpacing");
            }

            // Checked here as well, so a bad border leaves the set as it was.
            if(header.lBorder<0 || header.lBorder>header.xPixel){
                throw new ArgumentOutOfRangeException("header.lBorder");
            }

            if(header.rBorder<0 || header.rBorder>header.xPixel){
                throw new ArgumentOutOfRangeException("header.rBorder");
            }


            _charsetHeader = header;

            // Runs the border setters against the new xPixel; the values were already
            // range-checked above, so these cannot throw here.
            LeftBorder = header.lBorder;
            RightBorder= header.rBorder;

            _height = GetFontHeight(_charsetHeader);

            _propSpaceHalfHight = PROPSPACE_HALF_HIGHT;
            _propSpaceFullHight = PROPSPACE_FULL_HIGHT;

            _propBlankHalfHight = PROPBLANK_HALF_HIGHT;
            _propBlankFullHight = PROPBLANK_FULL_HIGHT;

            //Create new character list
            _characterList.Clear();

            for (int i = 0; i < _charsetHeader.charCount; i++)
            {
                bool[][] matrix = CreateCharacterMatrix(_charsetHeader.yPixel, _charsetHeader.xPixel);
                _characterList.Add(matrix);
            }

            _characterWidthMap = new int[_charsetHeader.charCount];

            CodePage = CODE_PAGE_PELMETO;
        }

        public virtual bool[][] GetCharacter(int mapCode)
        {
            // mapCode becomes a list index by subtracting startMapping; for example, start 32 and
            // mapCode 65 give index 33.
            if (mapCode<_charsetHeader.startMapping || mapCode > _charsetHeader.endMapping)
            {
                throw new ArgumentOutOfRangeException("mapCode");
            }

            int index= mapCode-_charsetHeader.startMapping;

            if (index >= _characterList.Count)
            {
                throw new ArgumentOutOfRangeException("charIndex");
            }

            // Returns a fresh copy, so editing it leaves the stored character unchanged until the
            // copy is passed to SetCharacter.
            bool[][] matrixCopy = CreateCharacterMatrix(_charsetHeader.yPixel,_charsetHeader.xPixel);
            CopyCharacterMatrix(_characterList[index], matrixCopy);

            return matrixCopy;
        }


        public virtual void SetCharacter(bool[][] characterMatrix,int mapCode)
        {
            if (characterMatrix == null)
            {
                throw new ArgumentNullException("characterMatrix");
            }

            if (mapCode<_charsetHeader.startMapping || mapCode > _charsetHeader.endMapping)
            {
                throw new ArgumentOutOfRangeException("mapCode");
            }

            int index= mapCode-_charsetHeader.startMapping;

            if (index >= _characterList.Count)
            {
                throw new ArgumentOutOfRangeException("charIndex");
            }

            // Overwrites the stored matrix row by row, so rows and columns must match exactly. A
            // mismatch found at a later row leaves the earlier rows already copied.
            bool[][] matrix = _characterList[index];

            //Copy new character matrix to old matrix
            CopyCharacterMatrix(characterMatrix, matrix);
            // Mono gives every character the full xPixel width, and Proprotional measures it from
            // the pixels; any other spacing leaves the entry as it was.
            if(_charsetHeader.fontSpacing==(uint)FontSpacing.Mono){
                _characterWidthMap[index]=_charsetHeader.xPixel;
            }else if(_charsetHeader.fontSpacing==(uint)FontSpacing.Proprotional){
                _characterWidthMap[index]=CalcCharacterWidth(matrix);
            }

        }

        public virtual bool[][] GetCharacterReference(int mapCode)
        {
            if (mapCode<_charsetHeader.startMapping || mapCode > _charsetHeader.endMapping)
            {
                throw new ArgumentOutOfRangeException("mapCode");
            }

            int index= mapCode-_charsetHeader.startMapping;

            if (index >= _characterList.Count)
            {
                throw new ArgumentOutOfRangeException("charIndex");
            }

            // Returns the live matrix: edits show in the set at once, but widths are not updated
            // until CalcCharacterWidth or Store runs.
            return _characterList[index];
        }

        public int GetCharacterWidth(int mapCode)
        {
            // Returns the width last set by SetCharacter, CalcCharacterWidth, Load or Create.
            if (mapCode<_charsetHeader.startMapping || mapCode > _charsetHeader.endMapping)
            {
                throw new ArgumentOutOfRangeException("mapCode");
            }

            int index= mapCode-_charsetHeader.startMapping;

            if (index >= _characterWidthMap.Length)
            {
                throw new ArgumentOutOfRangeException("charIndex");
            }

            return _characterWidthMap[index];
        }

        private FontHeight GetFontHeight(CharsetHeader header)
        {
            if (header.yPixel > HALF_HIGHT)
            {
                return FontHeight.Full;
            }
            else
            {
                return FontHeight.Half;
            }
           
        }

        /// <summary>
        /// Copies each row into the existing destination arrays, so destMatrix keeps its identity.
        /// </summary>
        private void CopyCharacterMatrix(bool[][] srcMatrix,bool[][] destMatrix)
        {
            if(srcMatrix.Length!=destMatrix.Length){
                throw new ArgumentOutOfRangeException("y dimension doesn´t match");
            }

            for (int y = 0; y < srcMatrix.Length; y++)
            {
                if (srcMatrix[y].Length != destMatrix[y].Length)
                {
                    throw new ArgumentOutOfRangeException("x dimension doesn´t match");
                }

                srcMatrix[y].CopyTo(destMatrix[y], 0);
            }
        }

        /// <summary>
        /// Width is the rightmost set column across all rows, plus one: pixels in columns 1 and 4
        /// give 5, and a blank character gives 0.
        /// </summary>
        private int CalcCharacterWidth(bool[][] characterMatrix)
        {
            int max = -1;
            for (int y = 0; y < characterMatrix.Length; y++)
            {
                for (int x = 0; x < characterMatrix[y].Length; x++)
                {
                    if (characterMatrix[y][x])
                    {
                        max = (x > max) ? x : max;
                    }
                }
            }

            return max + 1;
        }

        /// <summary>
        /// Builds y rows of x columns, all false, indexed [row][column].
        /// </summary>
        public bool[][] CreateCharacterMatrix(int y, int x)
        {
            bool[][] matrix = new bool[y][];
            for (int i = 0; i < y; i++)
            {
                matrix[i] = new bool[x];
            }

            return matrix;
        }

        /// <summary>
        /// Refreshes every entry of the width table from the current matrices, using the same rule
        /// SetCharacter applies per character.
        /// </summary>
        public virtual void CalcCharacterWidth()
        {
            for (int i = 0; i < _characterList.Count; i++)
            {
                if(_charsetHeader.fontSpacing==(uint)FontSpacing.Proprotional){
                    _characterWidthMap[i] = CalcCharacterWidth(_characterList[i]);
                }else if(_charsetHeader.fontSpacing==(uint)FontSpacing.Mono){
                    _characterWidthMap[i] = _charsetHeader.xPixel;
                }
            }
        }

        /// <summary>
        /// Chooses borders from size alone. Fonts of up to 8 rows get 0 left and 1 right up to 6
        /// columns wide, otherwise 0 and 2. Taller fonts get 1 and 1 up to 12 columns wide,
        /// otherwise 2 and 2. For example, 5×8 gives lBorder 0 and rBorder 1.
        /// </summary>
        public static void SetAcalaLikeBorder(ref CharsetHeader header)
        {
            if (header.yPixel <= HALF_HIGHT)
            {
                if (header.xPixel <= 6)
                {
                    header.lBorder = 0;
                    header.rBorder = 1;
                }
                else
                {
                    header.lBorder = 0;
                    header.rBorder = 2;
                }
            }
            else
            {
                if (header.xPixel <= 12)
                {
                    header.lBorder = 1;
                    header.rBorder = 1;
                }
                else
                {
                    header.lBorder = 2;
                    header.rBorder = 2;
                }
            }
                
           
        }

    }
}
