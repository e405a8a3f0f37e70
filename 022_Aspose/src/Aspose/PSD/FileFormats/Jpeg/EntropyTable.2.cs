/*
 * Holds one JPEG Huffman table: bits[1..16] counts the codes of each length, and huffVal lists the
 * symbols in code order. ReadTables parses a run of such tables from a DHT segment, and
 * WriteTables emits them after the FF C4 marker. BuildDerivedTables turns the two source arrays
 * into canonical codes, decoding bounds, per-symbol encode lookups and an 8-bit lookahead table.
 * The derived arrays match bits and huffVal only after BuildDerivedTables has run on them.
 */
namespace Aspose.PSD.FileFormats.Jpeg
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    
    [Serializable]
    internal sealed class EntropyTable
    {
        /// <summary>
        /// The high nibble is the class and the low nibble is the id; for example, 0x11 gives class
        /// 1 and id 1 through GetClass and GetId.
        /// </summary>
        public byte TableInfo;
        
        private int[] ehufco = new int[256];
        private int[] ehufsi = new int[256];
        private byte[] huffVal = new byte[256];
        private int[] lookNbits = new int[256];
        private int[] lookSym = new int[256];
        /// <summary>
        /// Index 0 is unused; bits[k] is the number of codes that are k bits long, for k from 1 to
        /// 16.
        /// </summary>
        private byte[] bits;
        private int[] huffCode;
        private byte[] huffSize;
        /// <summary>
        /// Number of symbols in the table, set by GenerateHuffmanSizeTable and used as the loop
        /// bound when filling the encoding arrays.
        /// </summary>
        private int lastK;
        private int[] maxCode;
        private short[] minCode;
        /// <summary>
        /// Set to true by WriteTables once the table has been written.
        /// </summary>
        private bool sent;
        private int[] valPtr;
        /// <summary>
        /// Allocates 17 count slots so ReadTables can fill bits[1..16]; derived arrays stay unset
        /// until BuildDerivedTables runs.
        /// </summary>
        public EntropyTable()
        {
            this.bits = new byte[17];
        }

        /// <summary>
        /// Stores the given arrays without building derived tables, so BuildDerivedTables must run
        /// before codes or lookups are used.
        /// </summary>
        public EntropyTable(byte[] bits, byte[] huffval)
        {
            this.bits = bits;
            this.huffVal = huffval;
        }

        /// <summary>
        /// Sets id then class on a zero TableInfo and builds all derived tables at once.
        /// </summary>
        public EntropyTable(byte tt, byte th, byte[] bits, byte[] val)
        {
            this.SetId(th);
            this.SetClass(tt);
            this.bits = bits;
            this.huffVal = val;

            this.BuildDerivedTables();
        }
        
        public byte[] GetBits()
        {
            return this.bits;
        }

        public byte GetId()
        {
            return (byte)(this.TableInfo & 15);
        }

        public int[] GetEhufco()
        {
            return this.ehufco;
        }

        public int[] GetEhufsi()
        {
            return this.ehufsi;
        }

        public int[] GetHuffCode()
        {
            return this.huffCode;
        }

        public byte[] GetHuffSize()
        {
            return this.huffSize;
        }

        public byte[] GetHuffVal()
        {
            return this.huffVal;
        }

        public int GetLastK()
        {
            return this.lastK;
        }

        public int[] GetLookNbits()
        {
            return this.lookNbits;
        }

        public int[] GetLookSym()
        {
            return this.lookSym;
        }

        public int[] GetMaxCode()
        {
            return this.maxCode;
        }

        public short[] GetMinCode()
        {
            return this.minCode;
        }

        public bool GetSent()
        {
            return this.sent;
        }

        public byte GetClass()
        {
            return (byte)(this.TableInfo >> 4);
        }

        public int[] GetValPtr()
        {
            return this.valPtr;
        }

        public void SetBits(byte[] value)
        {
            this.bits = value;
        }

        /// <summary>
        /// Keeps the high nibble (mask 240) and ORs in value, so value is expected to be below 16.
        /// </summary>
        public void SetId(byte value)
        {
            this.TableInfo = (byte)(this.TableInfo & 240 | value);
        }

        public void SetEhufco(int[] value)
        {
            this.ehufco = value;
        }

        public void SetEhufsi(int[] value)
        {
            this.ehufsi = value;
        }

        public void SetHuffCode(int[] value)
        {
            this.huffCode = value;
        }

        public void SetHuffSize(byte[] value)
        {
            this.huffSize = value;
        }

        public void SetHuffVal(byte[] value)
        {
            this.huffVal = value;
        }

        public void SetLastK(int value)
        {
            this.lastK = value;
        }

        public void SetLookNbits(int[] value)
        {
            this.lookNbits = value;
        }

        public void SetLookSym(int[] value)
        {
            this.lookSym = value;
        }

        public void SetMaxCode(int[] value)
        {
            this.maxCode = value;
        }

        public void SetMinCode(short[] value)
        {
            this.minCode = value;
        }

        public void SetSent(bool value)
        {
            this.sent = value;
        }

        /// <summary>
        /// ORs value &lt;&lt; 4 into TableInfo without clearing the high nibble first; the
        /// constructor calls it while that nibble is still zero.
        /// </summary>
        public void SetClass(byte value)
        {
            this.TableInfo = (byte)(this.TableInfo | value << 4);
        }

        public void SetValPtr(int[] value)
        {
            this.valPtr = value;
        }

        /// <summary>
        /// Copies every array so the clone shares no storage with this table; each source array is
        /// dereferenced, so the derived tables must already be built.
        /// </summary>
        public object Clone()
        {
            byte[] newBits = new byte[this.GetBits().Length];
            Array.Copy(this.GetBits(), 0, newBits, 0, newBits.Length);

            int[] newEHufco = new int[this.GetEhufco().Length];
            Array.Copy(this.GetEhufco(), 0, newEHufco, 0, newEHufco.Length);

            int[] newEhufsi = new int[this.GetEhufsi().Length];
            Array.Copy(this.GetEhufsi(), 0, newEhufsi, 0, newEhufsi.Length);

            int[] newHcode = new int[this.GetHuffCode().Length];
            Array.Copy(this.GetHuffCode(), 0, newHcode, 0, newHcode.Length);

            byte[] newHufsi = new byte[this.GetHuffSize().Length];
            Array.Copy(this.GetHuffSize(), 0, newHufsi, 0, newHufsi.Length);

            byte[] newHval = new byte[this.GetHuffVal().Length];
            Array.Copy(this.GetHuffVal(), 0, newHval, 0, newHval.Length);

            int[] newLookNbits = new int[this.GetLookNbits().Length];
            Array.Copy(this.GetLookNbits(), 0, newLookNbits, 0, newLookNbits.Length);

            int[] sym = new int[this.GetLookSym().Length];
            Array.Copy(this.GetLookSym(), 0, sym, 0, sym.Length);

            int[] newMaxCode = new int[this.GetMaxCode().Length];
            Array.Copy(this.GetMaxCode(), 0, newMaxCode, 0, newMaxCode.Length);

            short[] newMinCode = new short[this.GetMinCode().Length];
            Array.Copy(this.GetMinCode(), 0, newMinCode, 0, newMinCode.Length);

            int[] valPtr = new int[this.GetValPtr().Length];
            Array.Copy(this.GetValPtr(), 0, valPtr, 0, valPtr.Length);

            EntropyTable dht = new EntropyTable();
            dht.TableInfo = this.TableInfo;
            dht.SetLastK(this.GetLastK());
            dht.SetSent(this.GetSent());
            dht.SetBits(newBits);
            dht.SetEhufco(newEHufco);
            dht.SetEhufsi(newEhufsi);
            dht.SetHuffCode(newHcode);
            dht.SetHuffSize(newHufsi);
            dht.SetHuffVal(newHval);
            dht.SetLookNbits(newLookNbits);
            dht.SetLookSym(sym);
            dht.SetMaxCode(newMaxCode);
            dht.SetMinCode(newMinCode);
            dht.SetValPtr(valPtr);

            return dht;
        }

        /// <summary>
        /// Order matters: codes need the size list, and the decoding bounds, encode arrays and
        /// lookahead all need the codes.
        /// </summary>
        public void BuildDerivedTables()
        {
            this.GenerateHuffmanSizeTable();
            this.GenerateHuffmanCodes();
            this.GenerateDerviedTables();
            this.GenerateEncodingTable();
            this.GenerateLookaheadTable();
        }

        /// <summary>
        /// The two-byte length counts itself, so skip starts at 2 and grows by 1 + 16 + size per
        /// table until it reaches length; one table with 12 symbols gives length 31. A short read
        /// or more than 256 symbols raises InvalidDataException.
        /// </summary>
        internal static EntropyTable[] ReadTables(JpegStreamReader segments)
        {
            int skip;
            List<EntropyTable> list = new List<EntropyTable>();

            int length;
            segments.ReadUInt16(out length);
            for (skip = 2; skip < length; )
            {
                EntropyTable table = new EntropyTable();
                int tableInfo;
                if (!segments.ReadByte(out tableInfo))
                {
                    throw new InvalidDataException("Bad Huffman table.");
                }
                table.TableInfo = (byte)tableInfo;
                skip++;

                int size = 0;
                for (int k = 1; k <= 16; k++)
                {
                    int count;
                    if (!segments.ReadByte(out count))
                    {
                        throw new InvalidDataException("Bad Huffman table.");
                    }
                    table.bits[k] = (byte)count;
                    size += table.bits[k];
                }

                skip += 16;
                if (size > table.huffVal.Length)
                {
                    throw new InvalidDataException("Bad Huffman table.");
                }

                for (int k = 0; k < size; k++)
                {
                    int value;
                    if (!segments.ReadByte(out value))
                    {
                        throw new InvalidDataException("Bad Huffman table.");
                    }
                    table.huffVal[k] = (byte)value;
                }

                skip += size;
                table.BuildDerivedTables();
                list.Add(table);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Tables are buffered in a MemoryStream first, so the segment length (the payload plus the
        /// 2 length bytes) can be written ahead of the payload.
        /// </summary>
        internal static void WriteTables(BigEndianStreamContainer writer, EntropyTable[] tables)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                writer.WriteByte(0xFF);
                writer.WriteByte(0xC4);
                foreach (EntropyTable table in tables)
                {
                    ms.WriteByte(table.TableInfo);
                    int size = 0;
                    for (int k = 1; k <= 16; k++)
                    {
                        ms.WriteByte(table.bits[k]);
                        size += table.bits[k];
                    }

                    // Only the first size symbols are written, matching the counts just emitted.
                    for (int k = 0; k < size; k++)
                    {
                        ms.WriteByte(table.huffVal[k]);
                    }

                    table.sent = true;
                }

                writer.WriteUInt16BigEndian((ushort)(ms.Length + 2));
                writer.Write(ms.ToArray());
            }
        }

        /// <summary>
        /// For each length l that has codes, valPtr[l] is the index of its first symbol minus its
        /// first code, so code c of length l maps to huffVal[valPtr[l] + c]. maxCode[l] is the
        /// largest such code, or -1 when there are none. With sizes {2,2,3} and codes {0,1,4}, l=3
        /// gives valPtr 2-4=-2 and maxCode 4, so code 4 maps to index 2.
        /// </summary>
        private void GenerateDerviedTables()
        {
            this.minCode = new short[18];
            int l, p;
            int[] maxCodes = new int[18];
            int[] valPtrs = new int[18];
            int[] huffCodes = this.huffCode;
            byte[] bitCounts = this.bits;

            p = 0;
            for (l = 1; l <= 16; l++)
            {
                if (bitCounts[l] != 0)
                {
                    valPtrs[l] = p - huffCodes[p];
                    p += bitCounts[l];
                    maxCodes[l] = huffCodes[p - 1];
                }
                else
                {
                    maxCodes[l] = -1;
                }
            }

            // Sentinel past the longest length, 16.
            maxCodes[17] = int.MaxValue;
            this.maxCode = maxCodes;
            this.valPtr = valPtrs;
        }

        /// <summary>
        /// Indexes by symbol rather than by position: ehufco[s] is the code and ehufsi[s] the
        /// length for symbol s, and symbols absent from the table keep length 0.
        /// </summary>
        private void GenerateEncodingTable()
        {
            this.ehufco = new int[257];
            this.ehufsi = new int[257];
            for (int p = 0; p < this.lastK; p++)
            {
                int i = this.huffVal[p];
                this.ehufco[i] = this.huffCode[p];
                this.ehufsi[i] = this.huffSize[p];
            }
        }

        /// <summary>
        /// Assigns canonical codes: consecutive codes within one length, then a left shift when the
        /// length grows. Sizes {2,2,3} give 0 and 1, then code 2 is shifted to 4. The zero that
        /// ends huffSize stops the loop.
        /// </summary>
        private void GenerateHuffmanCodes()
        {
            this.huffCode = new int[257];
            byte[] huffmanSz = this.huffSize;
            int[] huffmanCd = this.huffCode;

            int pos = 0,
                maxHuffmanSz = huffmanSz[0];

            int code = default(int);
            while (huffmanSz[pos] != 0)
            {
                while (huffmanSz[pos] == maxHuffmanSz)
                {
                    huffmanCd[pos] = code;
                    pos++;
                    code++;
                }

                // A count at or above 2^length means the lengths need more codes than that many
                // bits can hold.
                if (code >= (1 << maxHuffmanSz))
                {
                    throw new InvalidDataException("Bad Huffman table.");
                }

                maxHuffmanSz++;
                code <<= 1;
            }
        }

        /// <summary>
        /// Expands the counts into one length per symbol, in order; bits[2]=2 and bits[3]=1 give
        /// {2,2,3} followed by a terminating 0, and lastK is 3.
        /// </summary>
        private void GenerateHuffmanSizeTable()
        {
            byte[] hufSize = new byte[257];
            int pos = 0;

            for (byte size = 1; size <= 16; size++)
            {
                for (int huffCodes = 1; huffCodes <= this.bits[size]; huffCodes++)
                {
                    // Keeps the last slot free for the terminating zero, so at most 256 symbols
                    // fit.
                    if (pos >= hufSize.Length - 1)
                    {
                        throw new InvalidDataException("Bad Huffman table.");
                    }

                    hufSize[pos++] = size;
                }
            }

            hufSize[pos] = 0;
            this.lastK = pos;
            this.huffSize = hufSize;
        }

        /// <summary>
        /// For each code of at most 8 bits, every 8-bit value whose top l bits equal the code gets
        /// that length and symbol. A 2-bit code 01 starts at 1 &lt;&lt; 6 = 64 and fills the 64
        /// entries from 64 to 127.
        /// </summary>
        private void GenerateLookaheadTable()
        {
            // Cleared so that a zero length marks an 8-bit prefix matched by no code of 8 bits or
            // fewer.
            Array.Clear(this.GetLookNbits(), 0, this.GetLookNbits().Length);

            int l = default(int);
            int i = default(int),
                j = default(int);
            int p = 0,
                ctr = default(int);
            int[] huffCode = this.huffCode,
                lookNbits = this.lookNbits,
                lookSym = this.lookSym;
            byte[] huffVal = this.huffVal;
            for (l = 1; l <= 8; l++)
            {
                for (i = 1; i <= this.bits[l]; i++)
                {
                    ctr = huffCode[p] << 8 - l;
                    for (j = 1 << 8 - l; j > 0; j--)
                    {
                        lookNbits[ctr] = (short)l;
                        lookSym[ctr] = huffVal[p];
                        ctr++;
                    }

                    p++;
                }
            }
        }
    }
}
