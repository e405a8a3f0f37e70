/*
 * Decodes structured records from an in-memory byte array by moving one shared cursor, position,
 * through it. Primitive readers turn raw values into fixed-point floats, strings and dates, and
 * EnsureAvailable checks element counts against the bytes left before arrays are allocated.
 * ReadTaggedElement seeks to a header's offset, reads a four-byte signature plus four skipped
 * bytes, and dispatches on the signature, passing the header's size where the body length depends
 * on it. Nested readers take a base eight bytes before the cursor and seek to offsets relative to
 * it, so they must run right after a signature has been read.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
namespace ZenbeMex
{
    internal sealed partial class DataReader
    {
        /// <summary>
        /// Held by reference, so later changes to the caller's array are visible to the reader.
        /// </summary>
        private readonly byte[] buffer;

        /// <summary>
        /// Next byte to read, starting at 0. Readers that follow offsets assign it directly, so
        /// afterwards it sits after the last part they read, not at the end of the record.
        /// </summary>
        private int position;

        /// <summary>
        /// A null array throws ArgumentNullException; any non-null array, even an empty one, is
        /// accepted.
        /// </summary>
        public DataReader(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            buffer = data;
        }

        /// <summary>
        /// Total buffer size, independent of the cursor; it is not the number of bytes left.
        /// </summary>
        public int GetLength()
        {
            return buffer.Length;
        }

        public void SeekTo(int value)
        {
            // Clamps instead of throwing: with 10 bytes, SeekTo(-3) gives 0 and SeekTo(25) gives
            // 9, the last valid index.
            position = ((value < 0) ? 0 : ((value >= buffer.Length) ? (buffer.Length - 1) : value));
        }

        /// <summary>
        /// Returns the cursor as it was before moving, which lets callers write buffer[Advance(1)]
        /// or pass Advance(n) as a copy start. It does not check bounds.
        /// </summary>
        private int Advance(int bytesRead)
        {
            int num = position;
            position += bytesRead;
            return num;
        }

        /// <summary>
        /// Aligns the cursor to the next multiple of four, measured from the start of the buffer.
        /// </summary>
        private void SkipPadding()
        {
            position += GetPadding();
        }

        /// <summary>
        /// At position 13, 4 - 13 % 4 = 3, so three bytes are skipped to reach 16; at 16 the
        /// formula gives 4, which is mapped to 0.
        /// </summary>
        private int GetPadding()
        {
            int num = 4 - position % 4;
            if (num < 4)
            {
                return num;
            }
            return 0;
        }

        /// <summary>
        /// Throws LoaderException when count is negative or count times elementSize exceeds the
        /// bytes after the cursor; a count of zero passes even at the end. The product is taken as
        /// long so large uint counts cannot overflow. Example: 20-byte buffer, cursor 10, three
        /// 4-byte elements need 12 bytes and throw.
        /// </summary>
        private void EnsureAvailable(long count, int elementSize)
        {
            if (count < 0 || (count > 0 && count * elementSize > (long)buffer.Length - position))
            {
                throw new LoaderException("Element count exceeds the available data.");
            }
        }

        /// <summary>
        /// Index counts from the most significant bit: 0 tests 0x80 and 7 tests 0x01, because the
        /// subtraction binds before the shift.
        /// </summary>
        private bool IsBitSet(byte value, int index)
        {
            return (value >> 7 - index & 1) == 1;
        }

        /// <summary>
        /// Same numbering over 16 bits: index 0 tests 0x8000 and index 15 tests 0x0001.
        /// </summary>
        private bool IsBitSet(ushort value, int index)
        {
            return (value >> 15 - index & 1) == 1;
        }

        /// <summary>
        /// A ushort count n and two skipped bytes, then n - 1 floats followed by n elements, each
        /// element with its own signature; n = 3 reads 2 floats and 3 elements.
        /// </summary>
        public anv ReadCurve()
        {
            ushort num = aylm();
            Advance(2);
            float[] array = new float[num - 1];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = aylr();
            }
            tkw[] array2 = new tkw[num];
            for (int j = 0; j < num; j++)
            {
                array2[j] = ReadTypedElement();
            }
            return new anv(array, array2);
        }

        /// <summary>
        /// index is an entry count, not an offset. Layout: an id, index counts, index vectors of
        /// three 16.16 values, then for each count that many weighted entries.
        /// </summary>
        public SkinBinding ReadMeshGroup(int index)
        {
            uku id = (uku)aylo();
            uint[] array = new uint[index];
            for (int i = 0; i < index; i++)
            {
                array[i] = aylo();
            }
            Vector3[] array2 = new Vector3[index];
            for (int j = 0; j < index; j++)
            {
                array2[j] = ReadVector3();
            }
            blh[][] array3 = new blh[index][];
            for (int k = 0; k < index; k++)
            {
                // Six bytes per entry matches ReadWeightedEntry: a ushort plus a four-byte
                // fixed-point value.
                EnsureAvailable(array[k], 6);
                array3[k] = new blh[array[k]];
                for (uint num = 0u; num < array[k]; num++)
                {
                    array3[k][num] = ReadWeightedEntry();
                }
            }
            return new SkinBinding(id, array2, array3);
        }

        /// <summary>
        /// A ushort type and two skipped bytes, then 16.16 values whose number depends on the type:
        /// 0 reads 1, 1 reads 3, 2 reads 4, 3 reads 5 and 4 reads 7.
        /// </summary>
        public Coordinates ReadFloatTuple()
        {
            ushort num = aylm();
            Advance(2);
            float num2 = 0f;
            float num3 = num2;
            float num4 = num2;
            float num5 = num2;
            float num6 = num2;
            float num7 = num2;
            float num8 = num2;
            // The guards fill num8, num7 and onward in file order, so constructor arguments follow
            // file order; types above 4 read nothing here and throw below.
            if (num <= 4)
            {
                num8 = ReadFixed16();
            }
            if (num > 0 && num <= 4)
            {
                num7 = ReadFixed16();
                num6 = ReadFixed16();
            }
            if (num > 1 && num <= 4)
            {
                num5 = ReadFixed16();
            }
            if (num > 2 && num <= 4)
            {
                num4 = ReadFixed16();
            }
            if (num == 4)
            {
                num3 = ReadFixed16();
                num2 = ReadFixed16();
            }
            switch (num)
            {
                case 0:
                    return new Coordinates(num8);
                case 1:
                    return new Coordinates(num8, num7, num6);
                case 2:
                    return new Coordinates(num8, num7, num6, num5);
                case 3:
                    return new Coordinates(num8, num7, num6, num5, num4);
                case 4:
                    return new Coordinates(num8, num7, num6, num5, num4, num3, num2);
                default:
                    throw new LoaderException(string.Format("Unexpected color type: {0}.", num));
            }
        }

        public tkw ReadTypedElement()
        {
            // A four-byte signature plus four skipped bytes; any signature other than the two
            // handled throws LoaderException.
            dd segmentType = (dd)aylo();
            Advance(4);
            switch (segmentType)
            {
                case dd.eplg:
                    return ReadVectorElement();
                case dd.ephi:
                    return ReadArrayElement();
                default:
                    throw new LoaderException(string.Format("'{0}' coordinate type isn't recognized.", segmentType));
            }
        }

        /// <summary>
        /// Always reads x, y and z. Kind 0 or ecue adds one leading float, ecue or ecwh adds one
        /// trailing float, and ecwh adds a second trailing float; values not read stay 0.
        /// </summary>
        public wxe ReadVectorElement()
        {
            jqc kind = (jqc)aylm();
            Advance(2);
            float num = 0f;
            float result = num;
            float num2 = num;
            float num3 = num;
            if ((ushort)kind == 0 || kind == jqc.ecue)
            {
                num3 = aylr();
            }
            float x = aylr();
            float y = aylr();
            float z = aylr();
            if (kind == jqc.ecue || kind == jqc.ecwh)
            {
                num2 = aylr();
            }
            if (kind == jqc.ecwh)
            {
                result = aylr();
            }
            return new wxe(kind, num3, x, y, z, num2, result);
        }

        public led ReadArrayElement()
        {
            // A uint count checked at four bytes per float, then that many floats.
            uint num = aylo();
            EnsureAvailable(num, 4);
            float[] array = new float[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = aylr();
            }
            return new led(array);
        }

        /// <summary>
        /// Each entry starts with a signature and four skipped bytes; only two kinds are allowed
        /// and anything else throws. Padding after every entry keeps the next one on a four-byte
        /// boundary of the buffer.
        /// </summary>
        private KeyBase[] ReadDescriptions(int numComments)
        {
            KeyBase[] array = new KeyBase[numComments];
            for (int i = 0; i < numComments; i++)
            {
                KeyKind kind = ReadFourCC();
                if (kind != KeyKind.ego && kind != KeyKind.egl)
                {
                    throw new LoaderException("Text description type expected.");
                }
                if (kind == KeyKind.ego)
                {
                    array[i] = ReadCompactFloats();
                }
                else if (kind == KeyKind.egl)
                {
                    array[i] = ReadTextRecord();
                }
                SkipPadding();
            }
            return array;
        }

        public NormalizedSamples ReadDefaultTable()
        {
            // Fixed size: exactly 256 raw bytes, with no count field.
            return new NormalizedSamples(ReadBytes(256));
        }

        public NormalizedSamples ReadUshortTable(int count)
        {
            // Reads count ushorts with no length check beforehand.
            ushort[] array = new ushort[count];
            for (int i = 0; i < count; i++)
            {
                array[i] = aylm();
            }
            return new NormalizedSamples(array);
        }

        /// <summary>
        /// The first channels bytes of a 16-byte field give per-channel grid sizes, and the cursor
        /// then passes the whole field. When useU16 is false, a precision byte in a four-byte field
        /// picks byte (1) or ushort (2) samples and anything else throws; when true, float samples
        /// follow with no precision field.
        /// </summary>
        public SampleTable2 ReadImageData(int channels, int clutEntries, bool useU16)
        {
            byte[] array = new byte[channels];
            Buffer.BlockCopy(buffer, Advance(16), array, 0, channels);
            if (!useU16)
            {
                byte b = buffer[Advance(4)];
                switch (b)
                {
                    case 1:
                        return ReadScaledBytes(channels, clutEntries, array);
                    case 2:
                        return ReadUshortMatrix(channels, clutEntries, array);
                    default:
                        throw new LoaderException($"Unexpected data format: {b}.");
                }
            }
            return ReadFloatMatrix(channels, clutEntries, array);
        }

        public SampleTable2 ReadScaledBytes(int channelCount, int clutEntryCount, byte[] gridChannelCounts)
        {
            int num = position;
            // Grid point count is the sum of each grid size raised to the channel count, divided
            // by the channel count; when every channel uses grid g it equals g to that power, so
            // three channels of 17 give 4913 points.
            int num2 = 0;
            for (int i = 0; i < channelCount; i++)
            {
                num2 += (int)Math.Pow(gridChannelCounts[i], channelCount);
            }
            num2 /= channelCount;
            // Checks the whole table, points times entries at one byte each, before allocating.
            EnsureAvailable((long)num2 * clutEntryCount, 1);
            float[][] array = new float[num2][];
            for (int j = 0; j < num2; j++)
            {
                array[j] = new float[clutEntryCount];
                for (int k = 0; k < clutEntryCount; k++)
                {
                    // Bytes scale to 0..1: 255 gives 1.0 and 51 gives 0.2.
                    array[j][k] = (float)(int)buffer[position++] / 255f;
                }
            }
            // Resets the cursor from the saved start to just past the table; the earlier size
            // check keeps this int sum within the buffer.
            position = num + num2 * clutEntryCount;
            return new SampleTable2(array, gridChannelCounts, jrt.jrv);
        }

        public SampleTable2 ReadUshortMatrix(int channelCount, int clutEntryCount, byte[] gridChannelCounts)
        {
            int num = position;
            // Same point count as ReadScaledBytes, with two-byte samples.
            int num2 = 0;
            for (int i = 0; i < channelCount; i++)
            {
                num2 += (int)Math.Pow(gridChannelCounts[i], channelCount);
            }
            num2 /= channelCount;
            EnsureAvailable((long)num2 * clutEntryCount, 2);
            float[][] array = new float[num2][];
            for (int j = 0; j < num2; j++)
            {
                array[j] = new float[clutEntryCount];
                for (int k = 0; k < clutEntryCount; k++)
                {
                    // Scaled by 65535, so 65535 gives 1.0 and 32768 about 0.5.
                    array[j][k] = (float)aylm() / 65535f;
                }
            }
            position = num + num2 * clutEntryCount * 2;
            return new SampleTable2(array, gridChannelCounts, jrt.jrw);
        }

        public SampleTable2 ReadFloatMatrix(int channelCount, int clutEntryCount, byte[] gridChannelCounts)
        {
            int num = position;
            // Same point count again, with four-byte floats stored as read.
            int num2 = 0;
            for (int i = 0; i < channelCount; i++)
            {
                num2 += (int)Math.Pow(gridChannelCounts[i], channelCount);
            }
            num2 /= channelCount;
            EnsureAvailable((long)num2 * clutEntryCount, 4);
            float[][] array = new float[num2][];
            for (int j = 0; j < num2; j++)
            {
                array[j] = new float[clutEntryCount];
                for (int k = 0; k < clutEntryCount; k++)
                {
                    array[j][k] = aylr();
                }
            }
            position = num + num2 * clutEntryCount * 4;
            return new SampleTable2(array, gridChannelCounts, jrt.jru);
        }

        /// <summary>
        /// Fills column by column: in a 3x3 matrix the first three values land at [0,0], [1,0] and
        /// [2,0]. readFloat picks four-byte floats over 16.16 fixed-point values.
        /// </summary>
        public float[,] ReadFloat2D(int rowCount, int columnCount, bool readFloat)
        {
            float[,] array = new float[rowCount, columnCount];
            for (int i = 0; i < columnCount; i++)
            {
                for (int j = 0; j < rowCount; j++)
                {
                    if (readFloat)
                    {
                        array[j, i] = aylr();
                    }
                    else
                    {
                        array[j, i] = ReadFixed16();
                    }
                }
            }
            return array;
        }

        /// <summary>
        /// readFloat chooses between four-byte floats and 16.16 values, as in ReadFloat2D.
        /// </summary>
        public float[] ReadFloatRow(int count, bool readFloat)
        {
            float[] array = new float[count];
            for (int i = 0; i < count; i++)
            {
                if (readFloat)
                {
                    array[i] = aylr();
                }
                else
                {
                    array[i] = ReadFixed16();
                }
            }
            return array;
        }

        public DecorationKey ReadPayload()
        {
            // A uint tag and two ushorts with no skipped bytes. Three tags read a body sized by
            // the ushorts; two skip eight bytes and keep only the ushorts; any other tag throws.
            SignatureTag tag = (SignatureTag)aylo();
            ushort num = aylm();
            ushort num2 = aylm();
            switch (tag)
            {
                case SignatureTag.esdp:
                    return ReadCurveArray(num, num2);
                case SignatureTag.esco:
                    return ReadPairBlock(num, num2);
                case SignatureTag.ecqs:
                    return ReadSingleBlock(num, num2);
                case SignatureTag.dydl:
                    Advance(8);
                    return new IntPairKey(num, num2);
                case SignatureTag.dzfz:
                    Advance(8);
                    return new PointKey(num, num2);
                default:
                    throw new LoaderException($"Unexpected virtual CLUT form: {tag}.");
            }
        }

        public fkb ReadCurveArray(int curveCount, int nameRecordCount)
        {
            anv[] array = new anv[curveCount];
            // Each curve is followed by padding, so the next one starts on a four-byte boundary.
            for (int i = 0; i < curveCount; i++)
            {
                array[i] = ReadCurve();
                SkipPadding();
            }
            return new fkb(array);
        }

        public xct ReadPairBlock(int rowCount, int columnCount)
        {
            // A rowCount by columnCount float matrix, then a float row of columnCount values.
            return new xct(ReadFloat2D(rowCount, columnCount, true), ReadFloatRow(columnCount, true));
        }

        public mls ReadSingleBlock(int rowCount, int columnCount)
        {
            // Passing true makes the table four-byte floats with no precision field; rowCount
            // serves as the channel count.
            return new mls(ReadImageData(rowCount, columnCount, true));
        }

        public DateTime ReadDateTime()
        {
            try
            {
                // Six ushorts in year, month, day, hour, minute, second order. Arguments are
                // evaluated before the constructor runs, so all 12 bytes are consumed even when an
                // invalid value such as month 0 yields DateTime.MinValue.
                return new DateTime(aylm(), aylm(), aylm(), aylm(), aylm(), aylm(), DateTimeKind.Utc);
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MinValue;
            }
        }

        public mag ReadPackedVersion()
        {
            // Top byte, then the next two four-bit fields; the low 16 bits are ignored. 0x04200000
            // gives 4, 2, 0. Masking after the shift keeps a negative int's sign bits out of the
            // top field.
            int num = aykw();
            int num2 = (num >> 24) & 0xFF;
            int num3 = (num >> 20) & 0xF;
            int num4 = (num >> 16) & 0xF;
            return new mag(num2, num3, num4);
        }

        public Vector3 ReadVector3()
        {
            // Twelve bytes: three signed 16.16 values.
            return new Vector3(ReadFixed16(), ReadFixed16(), ReadFixed16());
        }

        public slq ReadInt4()
        {
            return new slq(aylo(), aylo(), aylo(), aylo());
        }

        public UIntPair ReadPair()
        {
            return new UIntPair(aylo(), aylo());
        }

        public blh ReadWeightedEntry()
        {
            // Six bytes: a ushort and a 16.16 value.
            return new blh(aylm(), ReadFixed16());
        }

        public FilterItem ReadNamedRecord(uint attributeCount)
        {
            // The fixed part is 38 bytes, a 32-byte name and three ushorts, the per-record size
            // ReadNamedGroup checks; attributeCount ushorts follow.
            string r = ReadAsciiString(32);
            ushort[] d = new ushort[3]
            {
            aylm(),
            aylm(),
            aylm()
            };
            EnsureAvailable(attributeCount, 2);
            ushort[] array = new ushort[attributeCount];
            for (int i = 0; i < attributeCount; i++)
            {
                array[i] = aylm();
            }
            return new FilterItem(r, d, array);
        }

        public efz ReadTrackEntry()
        {
            // Two uints, a value from aylq, a four-byte tag, then two localized texts that each
            // carry their own signature and are reduced to strings with etws.
            uint num = aylo();
            uint detailsOffset = num;
            uint num2 = aylo();
            uint detailsLength = num2;
            gei a = (gei)aylq();
            ChunkTag b = (ChunkTag)aylo();
            wlc nameText = ReadLocalizedText();
            wlc altNameText = ReadLocalizedText();
            string altScriptName = altNameText.etws();
            string name = nameText.etws();
            return new efz(detailsOffset, detailsLength, a, b, name, altScriptName);
        }

        public xob ReadLabeledRecord()
        {
            // Exactly 38 bytes, the size ReadXobArray checks per record.
            string r = ReadAsciiString(32);
            ushort num = aylm();
            ushort num2 = aylm();
            ushort num3 = aylm();
            return new xob(r, num, num2, num3);
        }

        public SamplePoint ReadPairRecord()
        {
            // Twelve bytes: two 16.16 values and an int, the size ReadPairList checks per record.
            return new SamplePoint(ReadFixed16(), ReadFixed16(), (Rotation)aykw());
        }

        public string ReadAsciiString(int length)
        {
            // Consumes exactly length bytes but cuts the text at the first NUL, so a 4-byte field
            // holding AB and two zero bytes yields AB and still moves the cursor by 4. Zero length
            // returns empty without moving.
            if (length == 0)
            {
                return string.Empty;
            }
            ArgumentChecks2.eprz(length, 0, "length");
            string text = Encoding.ASCII.GetString(buffer, Advance(length), length);
            int num = text.IndexOf('\0');
            if (num >= 0)
            {
                text = text.Substring(0, num);
            }
            return text;
        }

        /// <summary>
        /// length counts bytes of big-endian UTF-16, so 6 bytes give 3 characters; zero characters
        /// are kept.
        /// </summary>
        public string ReadUnicodeString(int length)
        {
            if (length == 0)
            {
                return string.Empty;
            }
            ArgumentChecks2.eprz(length, 0, "length");
            return Encoding.BigEndianUnicode.GetString(buffer, Advance(length), length);
        }

        public float ReadFixed16()
        {
            // Signed 16.16: raw 0x00018000 gives 1.5 and 0xFFFF0000 gives -1.0.
            return aykw() / 65536f;
        }

        public float ReadUFixed16()
        {
            // Unsigned 16.16, so 0x80000000 gives 32768.0 rather than a negative value.
            return (float)aylo() / 65536f;
        }

        public float ReadFixed15()
        {
            // A ushort over 32768: 16384 gives 0.5 and 32768 gives 1.0.
            return aylm() / 32768f;
        }

        public float ReadFixed8()
        {
            // 8.8 fixed point: 0x0180 (384) gives 1.5.
            return aylm() / 256f;
        }

        public byte[] ReadBytes(int count)
        {
            // Negative counts and counts past the end throw LoaderException before anything is
            // copied.
            EnsureAvailable(count, 1);
            byte[] array = new byte[count];
            Buffer.BlockCopy(buffer, Advance(count), array, 0, count);
            return array;
        }

        /// <summary>
        /// The header's low part is the absolute start of the element and its high part the size
        /// including the eight-byte signature field, which is why size-based readers subtract 8.
        /// Unknown signatures fall back to a raw byte block.
        /// </summary>
        public KeyBase ReadTaggedElement(TripleKey header)
        {
            position = (int)header.GetLowPart();
            switch (ReadFourCC())
            {
                case KeyKind.eerd:
                    return ReadNumericArray();
                case KeyKind.eesh:
                    return ReadBlob();
                case KeyKind.eesm:
                    return ReadXobArray();
                case KeyKind.ego:
                    return ReadCompactFloats();
                case KeyKind.eer3:
                    return ReadPayloadWithHeader(header.GetHighPart());
                case KeyKind.eerr:
                    return ReadDateTimeRecord();
                case KeyKind.ela4:
                    return ReadPalettizedTable();
                case KeyKind.ela3:
                    return ReadPalettizedTableAlt();
                case KeyKind.ekeg:
                    return ReadBlockSetA();
                case KeyKind.ekfa:
                    return ReadBlockSetB();
                case KeyKind.ekp0:
                    return ReadHeaderRecord();
                case KeyKind.ekuy:
                    return ReadCultureTable();
                case KeyKind.ekyb:
                    return ReadOffsetTable();
                case KeyKind.empl:
                    return ReadNamedGroup();
                case KeyKind.egl:
                    return ReadTextRecord();
                case KeyKind.etgl:
                    return ReadEfzArray();
                case KeyKind.etgy:
                    return ReadTrackTable();
                case KeyKind.esbr:
                    return ReadMeshTable();
                case KeyKind.eotc:
                    return ReadFloatsBySize(header.GetHighPart());
                case KeyKind.epjx:
                    return ReadFourCharString();
                case KeyKind.euyx:
                    return ReadStringBySize(header.GetHighPart());
                case KeyKind.evex:
                    return ReadFloatBySize(header.GetHighPart());
                case KeyKind.evly:
                    return ReadUshortsBySize(header.GetHighPart());
                case KeyKind.evlz:
                    return ReadUintsBySize(header.GetHighPart());
                case KeyKind.evmd:
                    return ReadUlongsBySize(header.GetHighPart());
                case KeyKind.evld:
                    return ReadBytesBySize(header.GetHighPart());
                case KeyKind.ewai:
                    return ReadVectorPair();
                case KeyKind.dydi:
                    return ReadVector3sBySize(header.GetHighPart());
                case KeyKind.ecqr:
                    return ReadLocalizedString();
                case KeyKind.ela1:
                    return ReadFiveStrings();
                case KeyKind.etam:
                    return ReadPairList();
                case KeyKind.ejag:
                    return ReadUshortPairTable(header.GetHighPart());
                default:
                    return ReadRawBlock(header.GetHighPart());
            }
        }

        public KeyKind ReadFourCC()
        {
            // Consumes eight bytes: the four-byte code and the four that follow it.
            uint num = aylo();
            Advance(4);
            return (KeyKind)num;
        }

        public void ExpectTag(KeyKind expectedSignature)
        {
            KeyKind kind = ReadFourCC();
            // euyc acts as a wildcard that accepts any signature; the eight bytes are consumed
            // either way.
            if (expectedSignature != KeyKind.euyc && kind != expectedSignature)
            {
                throw new LoaderException(string.Format("Tag signature mismatch. Found: {0}, expected: {1} ", kind, expectedSignature));
            }
        }

        public ByteKey ReadRawBlock(uint dataSize)
        {
            // A size of 20 leaves 12 bytes of body. A size under 8 wraps as uint and becomes a
            // negative int, which ReadBytes rejects.
            int size = (int)(dataSize - 8);
            return new ByteKey(ReadBytes(size));
        }

        public ayr ReadNumericArray()
        {
            // A ushort count and a ushort kind. A defined non-zero kind returns a preset value
            // without reading pairs; otherwise count pairs of unsigned 16.16 values follow.
            ushort num = aylm();
            SlotKind slotKind = (SlotKind)aylm();
            if (Enum.IsDefined(typeof(SlotKind), slotKind) && slotKind != 0)
            {
                return new ayr(slotKind);
            }
            double[][] array = new double[num][];
            for (int i = 0; i < num; i++)
            {
                array[i] = new double[2];
                array[i][0] = ReadUFixed16();
                array[i][1] = ReadUFixed16();
            }
            return new ayr(array);
        }

        public pct ReadBlob()
        {
            // A uint length; values above int.MaxValue turn negative when cast and are rejected by
            // ReadBytes.
            uint count = aylo();
            return new pct(ReadBytes((int)count));
        }

        public hzg ReadXobArray()
        {
            uint num = aylo();
            // 38 bytes per record, the fixed size of ReadLabeledRecord.
            EnsureAvailable(num, 38);
            xob[] array = new xob[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = ReadLabeledRecord();
            }
            return new hzg(array);
        }

        public els ReadCompactFloats()
        {
            // Count 0 gives an empty value, 1 gives a single 8.8 value (0x0233 is about 2.2), and
            // larger counts give ushorts scaled by 65535.
            uint num = aylo();
            if (num == 0)
            {
                return new els();
            }
            if (num == 1)
            {
                return new els(ReadFixed8());
            }
            EnsureAvailable(num, 2);
            float[] array = new float[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = (float)(int)aylm() / 65535f;
            }
            return new els(array);
        }

        public ByteBlob2 ReadPayloadWithHeader(uint dataSize)
        {
            // Skips three bytes and reads one flag byte; IsBitSet index 7 tests its lowest bit.
            // The body is the size minus 12: eight header bytes plus these four.
            Advance(3);
            byte value = buffer[Advance(1)];
            bool f = IsBitSet(value, 7);
            int num = (int)dataSize - 12;
            return new ByteBlob2(ReadBytes(num), f);
        }

        public wfl ReadDateTimeRecord()
        {
            return new wfl(ReadDateTime());
        }

        public ColorSourceProfile ReadPalettizedTable()
        {
            // Two count bytes, a grid size byte and a pad byte, a 3x3 fixed-point matrix and two
            // table lengths; then one ushort table per first count, a ushort-sample grid table
            // using the same grid size on every channel, and one ushort table per second count,
            // strictly in that order.
            byte b = buffer[Advance(1)];
            byte b2 = buffer[Advance(1)];
            byte value = buffer[Advance(1)];
            Advance(1);
            float[,] array = ReadFloat2D(3, 3, false);
            ushort num = aylm();
            ushort num2 = aylm();
            NormalizedSamples[] array2 = new NormalizedSamples[b];
            byte[] array3 = new byte[b];
            for (int i = 0; i < b; i++)
            {
                array2[i] = ReadUshortTable(num);
                array3[i] = value;
            }
            SampleTable2 a = ReadUshortMatrix(b, b2, array3);
            NormalizedSamples[] array4 = new NormalizedSamples[b2];
            for (int j = 0; j < b2; j++)
            {
                array4[j] = ReadUshortTable(num2);
            }
            return new ColorSourceProfile(array, array2, a, array4);
        }

        public GeometryTransform ReadPalettizedTableAlt()
        {
            // Same layout as ReadPalettizedTable without the two length fields: every table is 256
            // bytes and the grid table holds byte samples.
            byte b = buffer[Advance(1)];
            byte b2 = buffer[Advance(1)];
            byte value = buffer[Advance(1)];
            Advance(1);
            float[,] array = ReadFloat2D(3, 3, false);
            NormalizedSamples[] array2 = new NormalizedSamples[b];
            byte[] array3 = new byte[b];
            for (int i = 0; i < b; i++)
            {
                array2[i] = ReadDefaultTable();
                array3[i] = value;
            }
            SampleTable2 a = ReadScaledBytes(b, b2, array3);
            NormalizedSamples[] array4 = new NormalizedSamples[b2];
            for (int j = 0; j < b2; j++)
            {
                array4[j] = ReadDefaultTable();
            }
            return new GeometryTransform(array, array2, a, array4);
        }

        public TransformSpec ReadBlockSetA()
        {
            // Tag start, taking for granted that the eight-byte signature field was just consumed;
            // the five offsets below are relative to it.
            int num = position - 8;
            byte value = buffer[Advance(1)];
            byte value2 = buffer[Advance(1)];
            Advance(2);
            uint num2 = aylo();
            uint num3 = aylo();
            uint num4 = aylo();
            uint num5 = aylo();
            uint num6 = aylo();
            KeyBase[] array = null;
            KeyBase[] array2 = null;
            KeyBase[] numComments = null;
            SampleTable2 a = null;
            float[,] array3 = null;
            float[] array4 = null;
            // A zero offset marks an absent part, which stays null. Parts are read by seeking, not
            // in file order, and the constructor receives them in the order of their offset
            // fields.
            if (num2 != 0)
            {
                position = (int)num2 + num;
                // The first two description lists are sized by the second count byte, the third
                // list by the first.
                array = ReadDescriptions(value2);
            }
            if (num4 != 0)
            {
                position = (int)num4 + num;
                array2 = ReadDescriptions(value2);
            }
            if (num6 != 0)
            {
                position = (int)num6 + num;
                numComments = ReadDescriptions(value);
            }
            if (num5 != 0)
            {
                position = (int)num5 + num;
                // Passing false means a precision byte follows, so this grid table holds byte or
                // ushort samples.
                a = ReadImageData(value, value2, false);
            }
            if (num3 != 0)
            {
                position = (int)num3 + num;
                // Nine 16.16 values stored column by column, then three more.
                array3 = ReadFloat2D(3, 3, false);
                array4 = ReadFloatRow(3, false);
            }
            return new TransformSpec(array, array3, array4, array2, a, numComments);
        }

        public erm ReadBlockSetB()
        {
            // Same layout as ReadBlockSetA, except the first two description lists use the first
            // count byte and the third uses the second.
            int num = position - 8;
            byte value = buffer[Advance(1)];
            byte value2 = buffer[Advance(1)];
            Advance(2);
            uint num2 = aylo();
            uint num3 = aylo();
            uint num4 = aylo();
            uint num5 = aylo();
            uint num6 = aylo();
            KeyBase[] array = null;
            KeyBase[] array2 = null;
            KeyBase[] numComments = null;
            SampleTable2 a = null;
            float[,] array3 = null;
            float[] array4 = null;
            if (num2 != 0)
            {
                position = (int)num2 + num;
                array = ReadDescriptions(value);
            }
            if (num4 != 0)
            {
                position = (int)num4 + num;
                array2 = ReadDescriptions(value);
            }
            if (num6 != 0)
            {
                position = (int)num6 + num;
                numComments = ReadDescriptions(value2);
            }
            if (num5 != 0)
            {
                position = (int)num5 + num;
                a = ReadImageData(value, value2, false);
            }
            if (num3 != 0)
            {
                position = (int)num3 + num;
                array3 = ReadFloat2D(3, 3, false);
                array4 = ReadFloatRow(3, false);
            }
            return new erm(array, array3, array4, array2, a, numComments);
        }

        public szg ReadHeaderRecord()
        {
            // A uint, a 16.16 vector, a uint, an unsigned 16.16 value and a uint, read in argument
            // order.
            return new szg((gjq)aylo(), ReadVector3(), (crm)aylo(), ReadUFixed16(), (nky)aylo());
        }

        public wlc ReadCultureTable()
        {
            // String offsets in the records are relative to this tag start, eight bytes before the
            // cursor.
            int num = position - 8;
            uint num2 = aylo();
            // The second uint is read and discarded; records are taken as 12 bytes regardless.
            aylo();
            EnsureAvailable(num2, 12);
            asz[] array = new asz[num2];
            CultureInfo[] array2 = new CultureInfo[num2];
            uint[] array3 = new uint[num2];
            uint[] array4 = new uint[num2];
            // First pass: each 12-byte record holds 2-byte language and region codes, a byte
            // length and an offset.
            for (int i = 0; i < num2; i++)
            {
                string culture = ReadAsciiString(2);
                string region = ReadAsciiString(2);
                array2[i] = GetCulture(culture, region);
                array3[i] = aylo();
                array4[i] = aylo();
            }
            // Second pass seeks to each string; the sum is done in long so a large uint offset is
            // not reinterpreted as negative before adding.
            for (int j = 0; j < num2; j++)
            {
                position = (int)((long)num + (long)(ulong)array4[j]);
                array[j] = new asz(array2[j], ReadUnicodeString((int)array3[j]));
            }
            return new wlc(array);
        }

        public VersionSet ReadOffsetTable()
        {
            // Skips two ushorts, then reads a count of eight-byte offset pairs; only the first
            // value of each pair is used, as an offset from the tag start.
            int num = position - 8;
            aylm();
            aylm();
            uint num2 = aylo();
            EnsureAvailable(num2, 8);
            UIntPair[] array = new UIntPair[num2];
            for (int i = 0; i < num2; i++)
            {
                array[i] = ReadPair();
            }
            DecorationKey[] array2 = new DecorationKey[num2];
            for (int j = 0; j < num2; j++)
            {
                position = (int)array[j].First() + num;
                array2[j] = ReadPayload();
            }
            return new VersionSet(array2);
        }

        public CacheKey3 ReadNamedGroup()
        {
            // An int, a record count, a per-record attribute count and two 32-byte ASCII fields,
            // then the records.
            int developerCount = aykw();
            uint num = aylo();
            uint attributeCount = aylo();
            string developerManufacturer = ReadAsciiString(32);
            string readablePagePushType = ReadAsciiString(32);
            // Only the fixed 38 bytes per record are checked here; the attribute ushorts are
            // checked inside ReadNamedRecord.
            EnsureAvailable(num, 38);
            FilterItem[] array = new FilterItem[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = ReadNamedRecord(attributeCount);
            }
            return new CacheKey3(developerCount, developerManufacturer, readablePagePushType, array);
        }

        public gwu ReadTextRecord()
        {
            return new gwu(ReadFloatTuple());
        }

        public kju ReadEfzArray()
        {
            uint num = aylo();
            // 12 bytes per entry are checked up front; each entry's nested texts are checked as
            // they are read.
            EnsureAvailable(num, 12);
            efz[] array = new efz[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = ReadTrackEntry();
            }
            return new kju(array);
        }

        public dju ReadTrackTable()
        {
            // Entries are offset pairs relative to this tag start; only the first value of each is
            // used.
            int num = position - 8;
            uint num2 = aylo();
            EnsureAvailable(num2, 8);
            UIntPair[] array = new UIntPair[num2];
            for (int i = 0; i < num2; i++)
            {
                array[i] = ReadPair();
            }
            vxh[] array2 = new vxh[num2];
            for (int j = 0; j < num2; j++)
            {
                position = (int)((long)num + (long)(ulong)array[j].First());
                slq entry = ReadInt4();
                // Each entry must hold an embedded culture table signature; ReadCultureTable then
                // takes its base from that nested signature, so its string offsets are relative to
                // the nested tag, not this one.
                ExpectTag(KeyKind.ekuy);
                wlc text = ReadCultureTable();
                array2[j] = new vxh(entry, text.etws());
            }
            return new dju(array2);
        }

        public roh ReadMeshTable()
        {
            int num = position - 8;
            // The first ushort is the per-group entry count passed to ReadMeshGroup, the second
            // the number of groups whose offsets follow.
            ushort num2 = aylm();
            ushort num3 = aylm();
            uint[] array = new uint[num3];
            for (int i = 0; i < num3; i++)
            {
                array[i] = aylo();
            }
            SkinBinding[] array2 = new SkinBinding[num3];
            for (int j = 0; j < num3; j++)
            {
                position = (int)((long)num + (long)(ulong)array[j]);
                array2[j] = ReadMeshGroup(num2);
            }
            return new roh(array2);
        }

        public FloatArrayValue ReadFloatsBySize(uint dataSize)
        {
            // Body is the size minus the 8-byte header, four bytes per value; a size under 8 wraps
            // to a huge count that EnsureAvailable rejects.
            uint num = (dataSize - 8) / 4;
            EnsureAvailable(num, 4);
            float[] array = new float[num];
            for (int i = 0; i < num; i++)
            {
                // Divides a 16.16 value by a further 256: raw 0x01000000 gives 256.0, then 1.0.
                array[i] = ReadFixed16() / 256f;
            }
            return new FloatArrayValue(array);
        }

        public StringKey ReadFourCharString()
        {
            return new StringKey(ReadAsciiString(4));
        }

        public NamedIdentifier ReadStringBySize(uint dataSize)
        {
            // Body length is the size minus 8, cut at the first NUL.
            return new NamedIdentifier(ReadAsciiString((int)(dataSize - 8)));
        }

        public mru ReadFloatBySize(uint dataSize)
        {
            // Four bytes per unsigned 16.16 value.
            uint num = (dataSize - 8) / 4;
            EnsureAvailable(num, 4);
            float[] array = new float[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = ReadUFixed16();
            }
            return new mru(array);
        }

        public fqf ReadUshortsBySize(uint dataSize)
        {
            // Two bytes per value; an odd final byte is not read.
            uint num = (dataSize - 8) / 2;
            EnsureAvailable(num, 2);
            ushort[] array = new ushort[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = aylm();
            }
            return new fqf(array);
        }

        public tvd ReadUintsBySize(uint dataSize)
        {
            uint num = (dataSize - 8) / 4;
            EnsureAvailable(num, 4);
            uint[] array = new uint[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = aylo();
            }
            return new tvd(array);
        }

        public UlongArrayKey ReadUlongsBySize(uint dataSize)
        {
            // Eight bytes per value, so a size of 24 gives two.
            uint num = (dataSize - 8) / 4 / 2;
            EnsureAvailable(num, 8);
            ulong[] array = new ulong[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = aylp();
            }
            return new UlongArrayKey(array);
        }

        public BinaryKey ReadBytesBySize(uint dataSize)
        {
            // Size minus the 8-byte header, copied unchanged.
            int count = (int)(dataSize - 8);
            return new BinaryKey(ReadBytes(count));
        }

        public mxj ReadVectorPair()
        {
            // Two 12-byte vectors followed by a uint.
            return new mxj(ReadVector3(), ReadVector3(), (nky)aylo());
        }

        public VertexGeometry ReadVector3sBySize(uint dataSize)
        {
            // Twelve bytes per vector, so a size of 44 gives three.
            uint num = (dataSize - 8) / 4 / 3;
            EnsureAvailable(num, 12);
            Vector3[] array = new Vector3[num];
            for (int i = 0; i < num; i++)
            {
                array[i] = ReadVector3();
            }
            return new VertexGeometry(array);
        }

        public LocaleKey ReadLocalizedString()
        {
            string productionSpecificationUsage = null;
            string software = null;
            string computer = null;
            // The ASCII length includes a terminator, so n - 1 characters are read and one byte
            // skipped.
            int num = (int)aylo();
            if (num > 0)
            {
                computer = ReadAsciiString(num - 1);
                Advance(1);
            }
            uint softwareVersion = aylo();
            // This length counts UTF-16 characters including the terminator: (n - 1) * 2 bytes are
            // decoded, then two skipped.
            int num2 = (int)aylo();
            if (num2 > 0)
            {
                software = ReadUnicodeString((num2 - 1) * 2);
                Advance(2);
            }
            ushort language = aylm();
            // The one-byte length is capped at 67 and again includes a terminator.
            int num3 = Math.Min((int)buffer[Advance(1)], 67);
            if (num3 > 0)
            {
                productionSpecificationUsage = ReadAsciiString(num3 - 1);
                Advance(1);
            }
            return new LocaleKey(computer, software, productionSpecificationUsage, softwareVersion, language);
        }

        public FontCacheKey ReadFiveStrings()
        {
            // Five length-prefixed ASCII strings in a fixed order; each uint length is cast to
            // int.
            uint num = aylo();
            string filterDescription = ReadAsciiString((int)num);
            uint num2 = aylo();
            string scanDestination = ReadAsciiString((int)num2);
            uint num3 = aylo();
            string printerBrand = ReadAsciiString((int)num3);
            uint num4 = aylo();
            string printerModel = ReadAsciiString((int)num4);
            uint num5 = aylo();
            string illuminantType = ReadAsciiString((int)num5);
            return new FontCacheKey(filterDescription, scanDestination, printerBrand, printerModel, illuminantType);
        }

        public vbg ReadPairList()
        {
            rhg kind = (rhg)aykw();
            uint count = aylo();
            // Twelve bytes per record, the size of ReadPairRecord.
            EnsureAvailable(count, 12);
            SamplePoint[] array = new SamplePoint[(int)count];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = ReadPairRecord();
            }
            return new vbg(kind, array);
        }

        public qmn ReadUshortPairTable(uint dataSize)
        {
            uint num = aylo();
            EnsureAvailable(num, 2);
            ushort[] array = new ushort[num];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = aylm();
            }
            uint num2 = aylo();
            EnsureAvailable(num2, 2);
            ushort[] array2 = new ushort[num2];
            for (int j = 0; j < array2.Length; j++)
            {
                array2[j] = aylm();
            }
            // Bytes used so far: the two ushort lists plus their two four-byte counts. Size 40
            // with counts 3 and 2 uses 18, leaving 40 - 8 - 18 = 14 bytes for the trailing string.
            uint num3 = (num + num2) * 2 + 8;
            int count = (int)dataSize - 8 - (int)num3;
            string suffix = ReadAsciiString(count);
            return new qmn(array, array2, suffix);
        }

        private wlc ReadLocalizedText()
        {
            // Only the two localized text signatures are accepted; any other throws.
            KeyKind kind = ReadFourCC();
            if (kind != KeyKind.ecqr)
            {
                if (kind == KeyKind.ekuy)
                {
                    return ReadCultureTable();
                }
            }
            else
            {
                return (wlc)ReadLocalizedString();
            }
            throw new LoaderException("Either 'evex' or 'ekuy' or 'ela3' or 'empl' header is expected.");
        }

        /// <summary>
        /// A blank language gives the invariant culture. Without a region the language alone is
        /// tried; with one, language-region is tried first and then the language alone. A name that
        /// cannot be resolved ends in the invariant culture instead of an exception.
        /// </summary>
        internal static CultureInfo GetCulture(string culture, string region)
        {
            if (string.IsNullOrWhiteSpace(culture))
            {
                return CultureInfo.InvariantCulture;
            }
            if (string.IsNullOrWhiteSpace(region))
            {
                CultureInfo result;
                try
                {
                    result = new CultureInfo(culture);
                    return result;
                }
                catch (CultureNotFoundException)
                {
                    return CultureInfo.InvariantCulture;
                }
            }
            try
            {
                return new CultureInfo(culture + '-' + region);
            }
            catch (CultureNotFoundException)
            {
                return GetCulture(culture, null);
            }
        }
    }
}
