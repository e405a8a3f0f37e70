/*
 * Holds one JPEG Huffman table and builds the arrays used to encode and decode with it, from the
 * table's count of codes per length and its list of symbols. ReadTables parses each table in a
 * define-Huffman-table segment into bits and huffVal and then calls BuildTables. WriteTables
 * writes one segment for a set of tables and marks each table as sent. BuildTables must run before
 * the built arrays or Clone are used. It derives code sizes, then canonical codes, then decoding
 * bounds per length, encoding codes indexed by symbol, and an 8-bit lookahead table, and each step
 * reads what the earlier steps produced.
 */
using System;
using System.Collections.Generic;

namespace Aspose.PSD.FileFormats.Jpeg
{
    [Serializable]
    internal sealed class EntropyTable
    {
        /// <summary>
        /// The high nibble is the table class and the low nibble is the destination, as unpacked by
        /// TableClass and Destination.
        /// </summary>
        public byte TableInfo;
        /// <summary>
        /// Entry i, for i from 1 to 16, counts the codes of length i; no method here reads entry 0.
        /// </summary>
        private byte[] bits;
        /// <summary>
        /// The code for each symbol index, parallel to huffSize and huffVal.
        /// </summary>
        private int[] huffCode;
        private byte[] huffSize;
        /// <summary>
        /// The number of symbols in the table, set by GenerateCodeSizes and used as the bound when
        /// the encoding arrays are filled.
        /// </summary>
        private int lastK;
        /// <summary>
        /// The largest code of each length from 1 to 16, -1 for an unused length, and int.MaxValue
        /// at index 17.
        /// </summary>
        private int[] maxCode;
        private short[] minCode;
        private bool sent;
        /// <summary>
        /// For each length, the value added to a code to give that symbol's index in huffVal.
        /// </summary>
        private int[] valPtr;
        /// <summary>
        /// Indexed by symbol value; BuildEncodingTables replaces both arrays with 257-entry ones.
        /// </summary>
        private int[] ehufco = new int[256];
        private int[] ehufsi = new int[256];
        private byte[] huffVal = new byte[256];
        /// <summary>
        /// Indexed by the next 8 input bits, these give the code length and symbol for codes of up
        /// to 8 bits, and a length of 0 for any other pattern.
        /// </summary>
        private int[] lookNbits = new int[256];
        private int[] lookSym = new int[256];
        
        public EntropyTable()
        {
            // Index 0 is unused, so the 17 entries hold counts for lengths 1 to 16; huffVal keeps
            // its 256-entry initializer.
            this.bits = new byte[17];
        }

        public EntropyTable(byte[] bits, byte[] huffVal)
        {
            // The arrays are stored as given and no derived tables are built, so BuildTables must
            // be called before the table is used.
            this.bits = bits;
            this.huffVal = huffVal;
        }

        public EntropyTable(byte tableClass, byte destination, byte[] bits, byte[] huffVal)
        {
            // The Destination setter keeps the high nibble and the TableClass setter ORs into the
            // byte, so both start from a TableInfo of 0 here.
            this.Destination = destination;
            this.TableClass = tableClass;
            this.bits = bits;
            this.huffVal = huffVal;
            BuildTables();
        }
        public byte[] Bits
        {
            get
            {
                return this.bits;
            }
            set
            {
                this.bits = value;
            }
        }

        public byte Destination
        {
            get
            {
                return (byte)(this.TableInfo & 15);
            }
            set
            {
                this.TableInfo = (byte)((this.TableInfo & 240) | value);
            }
        }

        public int[] EncodedCodes
        {
            get
            {
                return this.ehufco;
            }
            set
            {
                this.ehufco = value;
            }
        }

        public int[] EncodedSizes
        {
            get
            {
                return this.ehufsi;
            }
            set
            {
                this.ehufsi = value;
            }
        }

        public int[] HuffCode
        {
            get
            {
                return this.huffCode;
            }
            set
            {
                this.huffCode = value;
            }
        }

        public byte[] HuffSize
        {
            get
            {
                return this.huffSize;
            }
            set
            {
                this.huffSize = value;
            }
        }

        public byte[] HuffVal
        {
            get
            {
                return this.huffVal;
            }
            set
            {
                this.huffVal = value;
            }
        }

        public int LastK
        {
            get
            {
                return this.lastK;
            }
            set
            {
                this.lastK = value;
            }
        }

        public int[] LookNbits
        {
            get
            {
                return this.lookNbits;
            }
            set
            {
                this.lookNbits = value;
            }
        }

        public int[] LookSym
        {
            get
            {
                return this.lookSym;
            }
            set
            {
                this.lookSym = value;
            }
        }

        public int[] MaxCode
        {
            get
            {
                return this.maxCode;
            }
            set
            {
                this.maxCode = value;
            }
        }

        public short[] MinCode
        {
            get
            {
                return this.minCode;
            }
            set
            {
                this.minCode = value;
            }
        }

        public bool Sent
        {
            get
            {
                return this.sent;
            }
            set
            {
                this.sent = value;
            }
        }

        public byte TableClass
        {
            get
            {
                return (byte)(this.TableInfo >> 4);
            }
            set
            {
                this.TableInfo = (byte)(this.TableInfo | (value << 4));
            }
        }

        public int[] ValPtr
        {
            get
            {
                return this.valPtr;
            }
            set
            {
                this.valPtr = value;
            }
        }
        /// <summary>
        /// Method for making a full clone of the instance of the <see cref="EntropyTable"/> class.
        /// </summary>
        /// <returns>Deep clone of the instance.</returns>
        public object Clone()
        {
            // Every derived array is copied by its length, so BuildTables must have run before
            // Clone; the copy shares no arrays with this table.
            byte[] bTemp = new byte[this.Bits.Length];
            Array.Copy(this.Bits, 0, bTemp, 0, bTemp.Length);

            int[] EncodedCodesCopy = new int[this.EncodedCodes.Length];
            Array.Copy(this.EncodedCodes, 0, EncodedCodesCopy, 0, EncodedCodesCopy.Length);

            int[] EncodedSizesCopy = new int[this.EncodedSizes.Length];
            Array.Copy(this.EncodedSizes, 0, EncodedSizesCopy, 0, EncodedSizesCopy.Length);

            int[] HuffCodeCopy = new int[this.HuffCode.Length];
            Array.Copy(this.HuffCode, 0, HuffCodeCopy, 0, HuffCodeCopy.Length);

            byte[] HuffSizeCopy = new byte[this.HuffSize.Length];
            Array.Copy(this.HuffSize, 0, HuffSizeCopy, 0, HuffSizeCopy.Length);

            byte[] HuffValCopy = new byte[this.HuffVal.Length];
            Array.Copy(this.HuffVal, 0, HuffValCopy, 0, HuffValCopy.Length);

            int[] LookNbitsCopy = new int[this.LookNbits.Length];
            Array.Copy(this.LookNbits, 0, LookNbitsCopy, 0, LookNbitsCopy.Length);

            int[] LookSymCopy = new int[this.LookSym.Length];
            Array.Copy(this.LookSym, 0, LookSymCopy, 0, LookSymCopy.Length);

            int[] MaxCodeCopy = new int[this.MaxCode.Length];
            Array.Copy(this.MaxCode, 0, MaxCodeCopy, 0, MaxCodeCopy.Length);

            short[] MinCodeCopy = new short[this.MinCode.Length];
            Array.Copy(this.MinCode, 0, MinCodeCopy, 0, MinCodeCopy.Length);

            int[] ValPtrCopy = new int[this.ValPtr.Length];
            Array.Copy(this.ValPtr, 0, ValPtrCopy, 0, ValPtrCopy.Length);

            EntropyTable tableClone = new EntropyTable
            {
                TableInfo = this.TableInfo,
                LastK = this.LastK,
                Sent = this.Sent,
                Bits = bTemp,
                EncodedCodes = EncodedCodesCopy,
                EncodedSizes = EncodedSizesCopy,
                HuffCode = HuffCodeCopy,
                HuffSize = HuffSizeCopy,
                HuffVal = HuffValCopy,
                LookNbits = LookNbitsCopy,
                LookSym = LookSymCopy,
                MaxCode = MaxCodeCopy,
                MinCode = MinCodeCopy,
                ValPtr = ValPtrCopy,
            };
            return tableClone;
        }
        /// <summary>
        /// Builds the table.
        /// </summary>
        public void BuildTables()
        {
            // The order matters because each step reads arrays built by the steps before it: codes
            // need sizes, and the decoding, encoding and lookup tables need both.
            GenerateCodeSizes();
            GenerateCodes();
            BuildDecodingTables();
            BuildEncodingTables();
            BuildLookupTables();
        }
        /// <summary>
        /// Reads the huffman tables from the jpeg file stream.
        /// </summary>
        /// <param name="reader">The jpeg file stream reader.</param>
        /// <returns>The list of the huffman entropy tables, which were defined in the current JPEG stream.</returns>
        internal static EntropyTable[] ReadTables(JpegStreamReader reader)
        {
            int length;
            EntropyTable table;
            int count, k, i;
            List<EntropyTable> tables = new List<EntropyTable>();

            // Define Huffman Table(s) (0xFFC4)
            length = 2;
            // The segment length counts its own two bytes, so length starts at 2. Each table then
            // adds 1 + 16 + its symbol count; for example, a table of 12 symbols moves length from
            // 2 to 31.
            reader.sqz(out int inputMarkerLength);
            while (length < inputMarkerLength) // length not greater than input marker 
            {
                table = new EntropyTable();

                // One byte that packs the class and the destination.
                reader.sra(out int ti);
                table.TableInfo = (byte)ti;
                length++;

                // Read BITS
                count = 0;
                for (k = 1; k <= 16; k++)
                {
                    reader.sra(out int temp);
                    table.bits[k] = (byte)temp;
                    count += table.bits[k];
                }

                length += 16;

                // This check runs before any symbol is read, so no more than the 256 entries of
                // huffVal are written.
                if (count > table.huffVal.Length)
                {
                    throw new System.IO.InvalidDataException("Invalid Huffman table: too many symbols.");
                }

                // Read HUFFVAL
                for (i = 0; i < count; i++)
                {
                    reader.sra(out int temp);
                    table.huffVal[i] = (byte)temp;
                }

                length += count;

                // Each table is built as it is read, so every returned table is ready for encoding
                // and decoding.
                table.BuildTables();

                tables.Add(table);
            }
            return tables.ToArray();
        }
        /// <summary>
        /// Writes the huffman coded data, using this instance.
        /// </summary>
        /// <param name="byteStream">The stream for writing the coded data into.</param>
        /// <param name="tables">Entropy tables to write.</param>
        internal static void WriteTables(MemoryStreamContainer byteStream, EntropyTable[] tables)
        {
            // The table bodies are buffered first so the segment length is known before it is
            // written.
            using (System.IO.MemoryStream interMStream = new System.IO.MemoryStream())
            {
                // The marker bytes 0xFF 0xC4 open the segment.
                byteStream.WriteByte(255);
                byteStream.WriteByte(196);
                foreach (EntropyTable table in tables)
                {
                    interMStream.WriteByte(table.TableInfo);

                    int count = 0, k = 0, i = 0;

                    // Write bits
                    for (k = 1; k <= 16; k++)
                    {
                        interMStream.WriteByte(table.bits[k]);
                        count += table.bits[k];
                    }

                    // Write huffval
                    for (i = 0; i < count; i++)
                    {
                        interMStream.WriteByte(table.huffVal[i]);
                    }

                    // Marks the table as written.
                    table.sent = true;
                }
                // The length covers the body plus the two length bytes themselves; one 12-symbol
                // table gives 29 body bytes and a length of 31.
                byteStream.vnt((ushort)(interMStream.Length + 2));
                byteStream.Write(interMStream.ToArray());
            }
        }

        // fig C.1 Generation of table of Huffman code sizes
        private void GenerateCodeSizes()
        {
            byte i = 1;
            int k = 0;
            // The 257 entries leave room for the terminating 0 after as many as 256 symbols.
            byte[] huffSize = new byte[257];

            int total = 0;
            for (i = 1; i <= 16; i++)
            {
                total += bits[i];
            }

            // Rejects more symbols than huffSize can hold, before any entry is written.
            if (total > 256)
            {
                throw new System.IO.InvalidDataException("Invalid Huffman table: too many symbols.");
            }

            // Lists each symbol's code length in increasing order. With bits[2] = 3 and bits[3] =
            // 1 this gives 2, 2, 2, 3 and then the terminator 0, with lastK = 4.
            for (i = 1; i <= 16; i++)
            {
                for (int r = 1; r <= bits[i]; r++)
                {
                    huffSize[k++] = i;
                }
            }

            // This 0 ends the outer loop in GenerateCodes.
            huffSize[k] = 0;
            lastK = k;

            this.huffSize = huffSize;
        }

        // fig C.2 Generation of table of Huffman codes
        private void GenerateCodes()
        {
            huffCode = new int[257];

            int code = 0;
            // An empty table has huffSize[0] = 0, so no code is generated.
            int si = huffSize[0];
            int localK = 0;
            byte[] localHuffSize = huffSize;
            int[] localHuffCode = huffCode;
            // Assigns canonical codes: consecutive values within one length, then a left shift
            // each time the length grows. For sizes 2, 2, 2, 3 it gives 0, 1 and 2 at length 2;
            // the next code, 3, is shifted to 6, so the length-3 symbol gets 6.
            while (localHuffSize[localK] != 0)
            {
                while (localHuffSize[localK] == si)
                {
                    localHuffCode[localK++] = code;
                    code++;
                }

                // More than 2^si codes of length si cannot fit. For three 2-bit codes, code
                // reaches 3, which is not above 4, so the table passes.
                if (code > (1 << si))
                {
                    throw new System.IO.InvalidDataException("Invalid Huffman table: code lengths are oversubscribed.");
                }

                code <<= 1;
                si++;
            }
        }
        private void BuildDecodingTables()
        {
            // Allocated zeroed and never filled; the decoding bounds go into maxCode and valPtr.
            minCode = new short[18];

            int i, j;
            int[] mincode = new int[18];
            int[] valptr = new int[18];
            int[] localHuffCode = huffCode;
            byte[] localbits = bits;

            j = 0;

            for (i = 1; i <= 16; i++)
            {
                if (localbits[i] != 0)
                {
                    // The offset from a code of length i to its symbol index. In the example,
                    // length 3 gives 3 - 6 = -3, so code 6 maps to huffVal[3].
                    valptr[i] = j - localHuffCode[j];

                    j += localbits[i];

                    // This array holds the last, largest code of each length, for example 2 for
                    // length 2, and it becomes maxCode.
                    mincode[i] = localHuffCode[j - 1];
                }
                else
                {
                    // A value of -1 puts an unused length below every possible code.
                    mincode[i] = -1;
                }
            }

            // A sentinel at index 17 that is larger than any code.
            mincode[17] = int.MaxValue;

            maxCode = mincode;
            this.valPtr = valptr;
        }
        private void BuildEncodingTables()
        {
            ehufco = new int[257];
            ehufsi = new int[257];

            // Maps each symbol value to its code and length; symbols absent from the table keep a
            // size of 0. With huffVal[3] = 5, entry 5 gets code 6 and size 3.
            for (int i = 0; i < lastK; i++)
            {
                int t = huffVal[i];
                ehufco[t] = huffCode[i];
                ehufsi[t] = huffSize[i];
            }
        }
        private void BuildLookupTables()
        {
            // Cleared so that, after a rebuild, any bit pattern not covered by a code of 8 bits or
            // less reads as length 0; lookSym is not cleared.
            Array.Clear(this.LookNbits, 0, this.LookNbits.Length);
            int l, p = 0, lookbits, ctr;
            int[] localHuffCode = huffCode;
            int[] localLookNbits = lookNbits;
            int[] localLookSym = lookSym;
            byte[] localHuffVal = huffVal;
            // p walks the symbols in order across lengths 1 to 8; codes longer than 8 bits get no
            // entries.
            for (l = 1; l <= 8; l++)
            {
                for (int ni = 1; ni <= bits[l]; ni++, p++)
                {

                    // Left-aligns the code in 8 bits and fills the 2^(8-l) patterns that start
                    // with it. Code 6 of length 3 gives 192 and fills entries 192 to 223.
                    lookbits = localHuffCode[p] << (8 - l);

                    for (ctr = 1 << (8 - l); ctr > 0; ctr--)
                    {
                        localLookNbits[lookbits] = (short)l;
                        localLookSym[lookbits] = localHuffVal[p];
                        lookbits++;
                    }
                }
            }
        }
    }
}
