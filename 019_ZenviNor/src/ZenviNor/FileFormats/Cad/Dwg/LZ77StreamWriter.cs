using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace ZenviNor.FileFormats.Cad.Dwg
{   
    /// <summary>
    /// Writes an LZ77-style stream of literal runs, back-reference opcodes and a closing 0x11
    /// marker. The first four input bytes are always copied as literals, so the input must hold at
    /// least four bytes.
    /// </summary>
    [ComVisible(false)]
    public class LZ77StreamWriter
    {
        private Dictionary<int, List<int>> _dictionaryBytesInt;

        private readonly int _terminateFlag = 0x11;
        private readonly int _baseBuffer = 4;

        ///<summary>
		///Initialise instance of <see cref="LZ77StreamWriter" />.
		///</summary>
		///<param name="decompressData"></param>
		public LZ77StreamWriter(byte[] decompressData)
        {
            DecompressData = decompressData;
            CompressData = new List<byte>();
        }

        ///<summary>
        ///Gets or sets compressed data.
        ///</summary>
        protected List<byte> CompressData { get; set; }

        ///<summary>
        ///Gets or sets data before compressing.
        ///</summary>
        protected byte[] DecompressData { get; set; }

        ///<summary>
        ///Gets or sets literal count position for current processed couple bytes.
        ///</summary>
        protected int LiteralCountPosition { get; set; }

        ///<summary>
        ///Gets dictionary which contain sequence bytes from inputted decompress data.
        ///</summary>
        protected Dictionary<int, List<int>> DictionaryBytes
        {
            get
            {
                // The cache is rebuilt whenever it is empty. With four bytes or fewer it never
                // gains an entry, so every access rebuilds it.
                if (_dictionaryBytesInt == null || _dictionaryBytesInt.Count == 0)
                {
                    _dictionaryBytesInt = new Dictionary<int, List<int>>();
                    // Each start index maps to every candidate length from 4 up to the bytes
                    // remaining. For length 7, key 0 gets 4,5,6,7 and key 2 gets 4,5. Memory grows
                    // quadratically with the input.
                    for (int i = 0; i < DecompressData.Length - _baseBuffer; i++)
                    {
                        List<int> offsets = new List<int>();
                        for (int j = _baseBuffer + i; j <= DecompressData.Length; j++)
                        {
                            offsets.Add(j - i);
                        }

                        _dictionaryBytesInt.Add(i, offsets);
                    }
                }

                return _dictionaryBytesInt;
            }
        }

        ///<summary>
        ///Compress data using LZ77 algorithm.
        ///</summary>
        ///<returns>Return compressed data.</returns>
        public byte[] Compress()
        {
            // CompressData is never cleared, so each call appends a further stream.
            CompressBytes();

            return CompressData.ToArray();
        }

        protected void CompressBytes()
        {
            int currentPosition;
            // Counts the four leading literals copied below.
            int literalLength = _baseBuffer;
            currentPosition = 0;
            for (int i = 0; i < _baseBuffer; i++)
            {
                CompressData.Add(DecompressData[i]);
            }

            currentPosition = _baseBuffer;
            List<byte> compareBytes;
            int countEmptyBytes, countAddFindByte;
            for (; currentPosition < DecompressData.Length; currentPosition++)
            {
                bool brokeSearch = false;
                // Matching starts at four bytes and grows by one per pass. The last length that
                // still matched is kept.
                int countSearch = _baseBuffer;
                compareBytes = new List<byte>();
                int offsetCount = 0;
                bool isFound = false;
                while (true)
                {
                    List<byte> foundBytes = new List<byte>();
                    bool foundCurrentBytes;
                    int offsetInternal = 0;
                    foundCurrentBytes = SearchRepeatedBytes(currentPosition, countSearch, out foundBytes, out offsetInternal);
                    // A failed first search emits the byte as a literal. A failure after a success
                    // ends the growth instead.
                    if (!foundCurrentBytes && !brokeSearch)
                    {
                        CompressData.Add(DecompressData[currentPosition]);
                        literalLength++;
                        break;
                    }

                    if (!foundCurrentBytes)
                    {
                        if (brokeSearch)
                        {
                            break;
                        }
                    }

                    if (foundBytes.Count != 0)
                    {
                        compareBytes = foundBytes;
                        offsetCount = offsetInternal;
                        isFound = true;
                    }

                    countSearch++;

                    brokeSearch = true;
                }

                if (isFound)
                {
                    // The pending run count goes in before this opcode, at LiteralCountPosition,
                    // which starts at 0.
                    if (literalLength > 0)
                    {
                        InsertLiteralLength(literalLength);
                    }

                    // This is non-zero only for an all-zero match followed by one or two zero
                    // bytes. Those bytes then open the next literal run.
                    countEmptyBytes = GetCountEmptyBytes(currentPosition, compareBytes);
                    countAddFindByte = 0;
                    // Counts bytes that keep repeating the source at the match offset, as the
                    // reader copies them, up to the 14 bytes the opcode holds with the match. Any
                    // mismatch resets the count to 0, so it survives only when the repetition
                    // reaches that limit or the end of the data.
                    if (countEmptyBytes == 0)
                    {
                        for (int i = currentPosition + compareBytes.Count; i < DecompressData.Length && compareBytes.Count + countAddFindByte < 14; i++)
                        {
                            if (DecompressData[i] != DecompressData[i - offsetCount])
                            {
                                countAddFindByte = 0;
                                break;
                            }

                            countAddFindByte++;
                        }
                    }

                    SetOpCode(compareBytes.Count + countAddFindByte, offsetCount);

                    for (int i = currentPosition; i < currentPosition + countEmptyBytes; i++)
                    {
                        CompressData.Add(DecompressData[i]);
                    }

                    // Skips the trailing bytes, the match and its repeat. The minus one offsets the
                    // loop's increment.
                    currentPosition = (currentPosition + countEmptyBytes) + compareBytes.Count + countAddFindByte - 1;
                    // The trailing zero bytes start the next literal run, whose count goes straight
                    // after this opcode.
                    LiteralCountPosition = CompressData.Count - countEmptyBytes;
                    literalLength = countEmptyBytes;
                }
            }

            // The tail bytes join the pending run; InsertLiteralLength writes the count minus 3,
            // which the reader adds back.
            for (int i = currentPosition; i < DecompressData.Length; i++)
            {
                CompressData.Add(DecompressData[i]);
                literalLength++;
            }

            InsertLiteralLength(literalLength);
            // End-of-stream marker.
            CompressData.Add((byte)_terminateFlag);
        }

        ///<summary>
        ///Searching repeated bytes in previous write data.
        ///</summary>
        ///<param name = "position" > Current read position from source data.</param>
        ///<param name = "searchCount" > Count comparing bytes.</param>
        ///<param name = "foundBytes" > Finded bytes.</param>
        ///<param name = "offset" > Offset between source bytes and current position.</param>
        ///<returns>Return true if find previous written bytes.</returns>
        private bool SearchRepeatedBytes(int position, int searchCount, out List<byte> foundBytes, out int offset)
        {
            int currentKey;
            bool isFind = false;
            foundBytes = GetFindData(position, searchCount);
            offset = 0;
            // Candidates end one byte before position, so they never overlap the searched bytes.
            // The scan runs backwards, so the nearest match wins. For position 10 and 4 bytes, the
            // first candidate is 5..8, giving offset 5.
            int detectIndex = position - 1 - foundBytes.Count;
            if (!DictionaryBytes.ContainsKey(detectIndex))
            {
                return false;
            }

            GetBytesAsString(foundBytes.ToArray());
            for (currentKey = detectIndex; currentKey >= 0; currentKey--)
            {
                List<int> dictionary = DictionaryBytes[currentKey];
                // Find returns 0 when the length isn't listed. That yields an empty candidate that
                // never equals a non-empty search.
                int findOffset = dictionary.Find(d => d == searchCount);
                List<byte> findedData = GetDecompressData(currentKey, findOffset);
                GetBytesAsString(findedData.ToArray());
                bool isEquals = IsEqualBytes(foundBytes, findedData);
                if (isEquals)
                {
                    isFind = true;
                    offset = position - currentKey;
                    break;
                }
            }

            if (!isFind)
            {
                foundBytes = new List<byte>();
            }

            return isFind;
        }

        /// <summary>
        /// Returns 0 unless every matched byte is zero. Otherwise it checks up to three following
        /// bytes. Zeros 0,0,7 after the match give 2, while three zeros give 0.
        /// </summary>
        private int GetCountEmptyBytes(int position, List<byte> foundBytes)
        {
            foreach (byte b in foundBytes)
            {
                if (b != 0)
                {
                    return 0;
                }
            }

            int countEmptyBytes = 0;
            int maximumSearch = (position + foundBytes.Count) + _baseBuffer - 1; //base buffer
            for (int i = position + foundBytes.Count; i < maximumSearch && i < DecompressData.Length; i++)
            {
                if (DecompressData[i] != 0)
                {
                    break;
                }

                countEmptyBytes++;
            }

            return (countEmptyBytes > 2) ? 0 : countEmptyBytes;
        }

        ///<summary>
        ///Gets sequence bytes from decompress data.
        ///</summary>
        ///<param name = "currentPosition" > Current position for reading.</param>
        ///<param name = "offset" > Count taken bytes.</param>
        ///<returns>Return sequence bytes.</returns>
        private List<byte> GetFindData(int currentPosition, int offset)
        {
            List<byte> foundBytes = new List<byte>();
            for (int i = currentPosition; i < currentPosition + offset && i < DecompressData.Length; i++)
            {
                foundBytes.Add(DecompressData[i]);
            }

            return foundBytes;
        }

        private void SetOpCode(int countByte, int offset)
        {
            // Offsets above 254 use 0x20, then one zero byte per 255 of offset, then the length
            // minus one spread over two bytes.
            if (offset > 0xFE)
            {
                CompressData.Add((byte)0x20);
                int iter = offset / 255;
                for (int i = 0; i < iter; i++)
                {
                    CompressData.Add((byte)0);
                }

                countByte--;
                CompressData.Add((byte)(countByte << 2));
                CompressData.Add((byte)(countByte >> 6));
            }
            else
            {
                // The high nibble is (count+1)<<4 cast to a byte. Bits 2-3 hold the low bits of
                // offset-1, and bits 0-1 are left for the trailing literals, which
                // InsertLiteralLength adds. Count 4 and offset 6 give 0x54, 0x01.
                int firstByte = (byte)((countByte + 1) << 4)
                            + (((offset - 1) << 2) & 0xC);
                // Offset 1 is written unchanged.
                offset = offset == 1 ? offset : (offset - 1) >> 2;
                CompressData.Add((byte)firstByte);
                CompressData.Add((byte)offset);
            }
        }

        private void InsertLiteralLength(int literalLength)
        {
            // Runs of three or fewer are added to the first byte of the preceding opcode rather
            // than stored separately.
            if ((literalLength - 3) <= 0)
            {
                byte oldValue = CompressData[LiteralCountPosition - 2];
                CompressData[LiteralCountPosition - 2] = ((byte)(oldValue + literalLength));
                return;
            }

            literalLength -= 3;
            // After removing 3, values up to 15 take one byte. Values up to 254 take 0 followed by
            // value-15, so 20 becomes 0, 2.
            if (literalLength <= 0xF)
            {
                CompressData.Insert(LiteralCountPosition, (byte)literalLength);
            }
            else
            {
                if (literalLength < 0xFF)
                {
                    // Post-increment keeps successive inserted bytes in order.
                    CompressData.Insert(LiteralCountPosition++, (byte)0);
                    CompressData.Insert(LiteralCountPosition, ((byte)(literalLength - 15)));
                }
                else
                {
                    if (literalLength >= 0xFF)
                    {
                        int count = (literalLength - 16) / 255;
                        CompressData.Insert(LiteralCountPosition++, (byte)0); //first byte is 15 value
                        for (int i = 0; i < count; i++)
                        {
                            CompressData.Insert(LiteralCountPosition++, (byte)0);
                        }

                        CompressData.Insert(LiteralCountPosition++, (byte)(literalLength - 15 - (count * 255)));
                    }
                }
            }
        }

        private void WriteLongDecompressionCount(int count)
        {
            // For example, 600 gives 0, 0, 90.
            int itemCount = count / 255;
            for (int i = 0; i < itemCount; i++)
            {
                CompressData.Add((byte)0);
            }

            CompressData.Add((byte)(count - (itemCount * 255)));
        }

        private void WriteTwoByteOffset(int offset, int literalCount)
        {
            // Bits 2-7 hold offset bits 0-5, and the low bits hold the literal count. The second
            // byte holds offset >> 6.
            int firstByte = ((offset << 2) & 0x00FF) + literalCount;
            CompressData.Add((byte)firstByte);
            CompressData.Add((byte)(offset >> 6));
        }

        private bool IsEqualBytes(List<byte> sourceBytes, List<byte> checkedBytes)
        {
            if (sourceBytes.Count != checkedBytes.Count)
            {
                return false;
            }

            for (int i = 0; i < sourceBytes.Count; i++)
            {
                if (sourceBytes[i] != checkedBytes[i])
                {
                    return false;
                }
            }

            return true;
        }

        private string GetBytesAsString(byte[] bytes)
        {
            StringBuilder stringResult = new StringBuilder();
            foreach (byte b in bytes)
            {
                stringResult.Append(b).Append(", ");
            }

            stringResult.Remove(stringResult.Length - 2, 2);
            return stringResult.ToString();
        }

        private List<byte> GetDecompressData(int position, int count)
        {
            List<byte> result = new List<byte>();
            // Reads exactly count bytes without clipping to the data length.
            for (int i = position; i < position + count; i++)
            {
                result.Add(DecompressData[i]);
            }

            return result;
        }
    }
}
