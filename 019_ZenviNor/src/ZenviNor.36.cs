/*
 * Collects binary helpers for a drawing and mesh pipeline: stream read/write utilities, an
 * object-record loader, a byte-coded operator/operand parser, a mesh boundary walker and several
 * small entity, brush and writer types. EntityLoader seeks into the stream once per handle group,
 * decodes a bit-packed header and adds each ObjectEntry to the document context before base
 * processing runs. CharStringParser keeps a cursor and a pending operand list, and each operator
 * byte moves that list into its result map. BoundaryGraphWalker's second constructor marks edges
 * and flags vertices, then Walk fills the output and shift stacks that its overrides read back.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;

/// <summary>
/// Reads and writes raw bytes, fixed-width integers and encoded strings on any Stream, and edits a
/// stream's contents in place or into a copy; strings use the encoding given to the constructor.
/// </summary>
internal sealed class BinaryStreamHelper
    {
        private readonly Encoding encoding;
        /// <summary>
        /// Rejects a null encoding at construction, so ReadString and WriteString never run without
        /// one.
        /// </summary>
        public BinaryStreamHelper(Encoding encoding)
        {
            {
                if (encoding == null)
                    throw new ArgumentNullException(ResourceStrings2.GetString(-923412695));
            }

            this.encoding = encoding;
        }
        public Encoding GetEncoding() { return encoding; }
        public byte[] ReadBytes(Stream stream, int count)
        {
            if (stream == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923412674));

            byte[] ms_array = new byte[count];

            // Reads until the full count is in; a short read at end of stream throws. A negative
            // count fails earlier, when the array is created.
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(ms_array, read, count - read);
                if (n <= 0)
                    break;
                read += n;
            }

            if (read != ms_array.Length)
                throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923412733));

            return ms_array;
        }

        /// <summary>
        /// The count is in bytes, not characters, so a multi-byte encoding yields fewer characters
        /// than count.
        /// </summary>
        public string ReadString(Stream stream, int count)
        {
            if (stream == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923412712));

            byte[] ms_array = ReadBytes(stream, count);
            return encoding.GetString(ms_array, 0, ms_array.Length);
        }
        /// <summary>
        /// ReadBytes supplies the exact count; BitConverter.ToUInt32 then uses the first four bytes
        /// and throws if count is below four. Example: bytes 00 00 01 02 with bigEndian on a
        /// little-endian host are reversed to 02 01 00 00, giving 258.
        /// </summary>
        public uint ReadUInt32(Stream stream, int count, bool bigEndian)
        {
            if (stream == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923408147));

            byte[] ms_array = ReadBytes(stream, count);

            // Reversal happens only when big-endian data is read on a little-endian host;
            // otherwise the bytes are used in stream order.
            if (bigEndian && BitConverter.IsLittleEndian == true)
                Array.Reverse(ms_array);

            return BitConverter.ToUInt32(ms_array, 0);
        }
        /// <summary>
        /// Works like ReadUInt32 but returns a signed value, so bytes FF FF FF FF read as -1.
        /// </summary>
        public int ReadInt32(Stream stream, int count, bool bigEndian)
        {
            if (stream == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923408142));

            byte[] ms_array = ReadBytes(stream, count);

            if (bigEndian && BitConverter.IsLittleEndian == true)
                Array.Reverse(ms_array);

            return BitConverter.ToInt32(ms_array, 0);
        }
        public ushort ReadUInt16(Stream stream, int count, bool bigEndian)
        {
            if (stream == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923408185));

            byte[] ms_array = ReadBytes(stream, count);

            // Reverses whenever the requested order differs from the host's, which covers both
            // big-endian data on a little-endian host and little-endian data on a big-endian host.
            if (bigEndian == BitConverter.IsLittleEndian)
                Array.Reverse(ms_array);

            return BitConverter.ToUInt16(ms_array, 0);
        }

        public void WriteBytes(Stream stream, byte[] data)
        {
            if (stream == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923408180));
            stream.Write(data, 0, data.Length);
        }

        /// <summary>
        /// Example: 0x1234 with bigEndian on a little-endian host comes from GetBytes as 34 12, is
        /// reversed to 12 34 and written in that order.
        /// </summary>
        public void WriteUInt16(Stream stream, ushort value, bool bigEndian)
        {
            if (stream == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923408175));

            byte[] ms_array = BitConverter.GetBytes(value);

            if (bigEndian == BitConverter.IsLittleEndian)
                Array.Reverse(ms_array);

            WriteBytes(stream, ms_array);
        }
        /// <summary>
        /// Shifts every byte from position onward to make room, so the stream grows by data.Length.
        /// Example: a 10-byte stream, position 4 and 3 bytes of data keep bytes 0 to 3, write the 3
        /// new bytes and then the old bytes 4 to 9, for 13 bytes in all.
        /// </summary>
        public void InsertBytes(Stream stream, long position, byte[] data)
        {
            if (stream == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923408218));
            if (data == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923408213));

            stream.Seek(position, SeekOrigin.Begin);
            // The tail must be buffered before the write, because writing data first would
            // overwrite it. A position past the end gives a negative count, and ReadBytes fails on
            // it.
            byte[] ms_array = ReadBytes(stream, (int)(stream.Length - position));
            stream.Seek(position, SeekOrigin.Begin);
            WriteBytes(stream, data);
            WriteBytes(stream, ms_array);
        }
        /// <summary>
        /// Writes only the encoded bytes, with no length prefix or terminator, so a reader must
        /// know the byte count from elsewhere.
        /// </summary>
        public void WriteString(Stream stream, string text)
        {
            if (stream == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923408208));

            byte[] ms_array = encoding.GetBytes(text);
            WriteBytes(stream, ms_array);
        }

        /// <summary>
        /// Copies the whole stream into a new MemoryStream without the removed range. The source
        /// stream is read from its start and left at its end. The returned stream is positioned at
        /// its end, so a caller must seek before reading it.
        /// </summary>
        public Stream RemoveRange(Stream stream, long position, int count)
        {
            if (stream == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923408251));

            var ms_stream = new MemoryStream();
            stream.Seek(0, SeekOrigin.Begin);

            while (stream.Position < stream.Length)
            {
                // The test uses the position before the byte is read, so the dropped bytes are
                // indices position through position+count-1. For example, position 2 and count 3
                // drop indices 2, 3 and 4.
                bool ms_skip = stream.Position >= position && stream.Position < position + count;
                // The loop condition keeps Position below Length, so ReadByte never returns -1
                // here and the cast is exact.
                byte ms_byte = (byte)stream.ReadByte();

                if (ms_skip)
                    continue;

                ms_stream.WriteByte(ms_byte);
            }

            return ms_stream;
        }

        /// <summary>
        /// Compares byte by byte after a length check; two empty arrays are equal, and a null
        /// argument throws instead of returning false.
        /// </summary>
        public bool AreEqual(byte[] first, byte[] second)
        {
            if (first == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923408246));

            if (second == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923408225));

            if (first.Length != second.Length)
                return false;

            for (int i = 0; i < first.Length; i++)
                if (first[i] != second[i])
                    return false;

            return true;
        }
    }

/// <summary>
/// Clears the buffer before the base body read and moves to the owner handle before the base tail
/// read, so each base step starts from that state.
/// </summary>
internal sealed class CadPostLoadStep : DimensionContextObject
{
    public override void ReadBody() { base.ClearBuffer(); base.ReadBody(); }
    protected override void ReadTail() { base.SeekToOwnerHandle(); base.ReadTail(); }
}

/// <summary>
/// Turns each handle group into an ObjectEntry by reading its record from the stream, then hands
/// off to the base processing.
/// </summary>
internal class EntityLoader : CadEntityProcessor
    {
        private readonly Stream stream;
        private readonly DwgObjectList objectList;

        public EntityLoader(Stream stream, IndexedEntityList handles, DwgObjectList objectList, CadDocument2 tables, DimensionData settings)
        {
            this.objectList = objectList;
            this.stream = stream;

            SetHandles(handles);
            SetTables(tables);
            SetSettings(settings);
            SetDocumentContext(new AcDbObjectList());
        }

        /// <summary>
        /// Entries get consecutive indices from 0 in handle order and are all added to the document
        /// context before base.Process runs.
        /// </summary>
        protected override void ProcessEntities(EntityCollection entities, System.Threading.CancellationToken cancellationToken)
        {
            long ms_index = 0;

            foreach (LongFieldGroup ms_stream in GetHandles())
            {
                ObjectEntry ms_object = ReadObjectEntry(ms_stream, ms_index++);
                GetDocumentContext().Add(ms_object);
            }

            base.Process(entities, cancellationToken);
        }

        /// <summary>
        /// Accepts every handle, so no record is filtered out at this stage.
        /// </summary>
        protected override bool CanLoadHandle(long handle) { return true; }

        /// <summary>
        /// Overridable factory for the reader that follows the type id, so a subclass can change
        /// how that part of a record is read.
        /// </summary>
        protected virtual HandleStreamReader2 CreateEntry(BitBuffer buffer, long offset) { return new HandleStreamReader2(buffer, offset); }

        /// <summary>
        /// Reads one record: an 8-byte probe gives the bit-packed length, then the body is read and
        /// decoded into type id, handle data and offsets.
        /// </summary>
        private ObjectEntry ReadObjectEntry(LongFieldGroup ms_stream, long ms_index)
        {
            stream.Position = ms_stream.GetFourthValue();
            byte[] buffer1 = new byte[8];
            stream.Read(buffer1, 0, 8);
            BitBuffer buffer = ByteConverter.BitVectorFromBytes(buffer1, 0, null);

            var ms_reader = new BitCodec(buffer, 0);
            int ms_length = ms_reader.ReadValue();
            // The decoded length is raised by two before the bounds check and the body read, so
            // the body buffer holds ms_length + 2 bytes.
            ms_length += 2;
            // Skips the bytes the length field used; the bit offset is divided by 8 with integer
            // division, so a field of 16 bits moves the start 2 bytes past the group's fourth
            // value.
            stream.Position = ms_stream.GetFourthValue() + ms_reader.GetOffset() / 8;

            if (ms_length < 0 || ms_length > stream.Length - stream.Position)
                throw new ZenviNor.CadExceptions.FrameworkException("Object length exceeds the stream size.");

            byte[] buffer2 = new byte[ms_length];
            stream.Read(buffer2, 0, ms_length);

            buffer = ByteConverter.BitVectorFromBytes(buffer2, 0, null);
            var ms_valueReader = new CompactShortCodec(buffer, 0);
            int id = ms_valueReader.ReadCompactShort();

            // Ids of 500 or more are resolved through objectList to an object type; lower ids are
            // used as they are.
            if (id >= 500)
                id = (int)objectList.GetObjectTypeByHandle(id);

            HandleStreamReader2 ms_position = CreateEntry(buffer, ms_valueReader.GetOffset());
            var ms_objectReader = new PackedIntegerCodec2(buffer, ms_position.GetOffset());
            // The value read here is discarded; the call only advances the reader so its offset
            // and entry info can be passed to ObjectEntry.
            ms_objectReader.ReadValue();

            return new ObjectEntry(id, buffer, ms_objectReader.GetOffset(), ms_objectReader.GetEntryInfo().cufc(), ms_position.GetValue(), ms_index);
        }
    }

/// <summary>
/// Holds three 3D points plus text and numeric values; Reset fills only the points from the base
/// reader.
/// </summary>
internal class CadSolidData : ByteStreamReader3
    {
        private ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint point1;
        private ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint point2;
        private ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint point3;
        private string text;
        private double scale;
        private double offset;
        private double thickness;
        private string label;
        /// <summary>
        /// Points are created here because Reset writes into the existing point objects; setting a
        /// point to null before Reset makes Reset throw.
        /// </summary>
        public CadSolidData(byte[] data) : base(data)
        {
            point1 = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint();
            point2 = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint();
            point3 = new ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint();
        }
        public ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint GetPoint1() { return point1; }
        public void SetPoint1(ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint value) { point1 = value; }
        public ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint GetPoint2() { return point2; }
        public void SetPoint2(ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint value) { point2 = value; }
        public ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint GetPoint3() { return point3; }
        public void SetPoint3(ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint value) { point3 = value; }
        public string GetText() { return text; }
        public void SetText(string value) { text = value; }
        public double GetScale() { return scale; }
        public void SetScale(double value) { scale = value; }
        public double GetOffset() { return offset; }
        public void SetOffset(double value) { offset = value; }
        public double GetThickness() { return thickness; }
        public void SetThickness(double value) { thickness = value; }
        public string GetLabel() { return label; }
        public void SetLabel(string value) { label = value; }

        /// <summary>
        /// Reads nine doubles in the fixed order X, Y, Z for point1, then point2, then point3;
        /// text, scale, offset, thickness and label are not read here.
        /// </summary>
        public override void Reset()
    {
        ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint ms_point = GetPoint1();
        ms_point.X = ReadDouble();
        GetPoint1().Y = ReadDouble();
        GetPoint1().Z = ReadDouble();

        GetPoint2().X = ReadDouble();
        GetPoint2().Y = ReadDouble();
        GetPoint2().Z = ReadDouble();

        GetPoint3().X = ReadDouble();
        GetPoint3().Y = ReadDouble();
        GetPoint3().Z = ReadDouble();
    }
    }

/// <summary>
/// Decodes a byte string of operands and operators into a map from operator code to the operands
/// that came before it.
/// </summary>
internal sealed class CharStringParser
    {
        private readonly byte[] data;
        private int position;
        private readonly Dictionary<int, List<double>> result;
        /// <summary>
        /// Operands collect here until an operator byte stores this list in the result map and
        /// starts a fresh one.
        /// </summary>
        private List<double> operands = new List<double>();
        internal CharStringParser(byte[] data)
        {
            this.data = data;
            result = new Dictionary<int, List<double>>();
        }

        /// <summary>
        /// Parses until the cursor reaches the end. Operands after the last operator are not
        /// stored, and input that ends inside a token throws from ReadByte.
        /// </summary>
        internal Dictionary<int, List<double>> ParseAll()
        {
            while (position < data.Length)
                ParseToken();

            return result;
        }

        private void ParseToken()
        {
            byte[] ms_instructions = new byte[5];
            ms_instructions[0] = ReadByte();

            // Bytes 0 to 21 are operators. Byte 12 is an escape that combines with the next byte,
            // so 12 followed by 7 is stored as 1207. A repeated operator code throws from
            // Dictionary.Add.
            if (ms_instructions[0] >= 0 && ms_instructions[0] <= 21)
            {
                if (ms_instructions[0] == 12)
                    result.Add(1200 + ReadByte(), operands);
                else
                    result.Add(ms_instructions[0], operands);

                operands = new List<double>();
                return;
            }

            if (ms_instructions[0] == 30)
            {
                operands.Add(ReadRealNumber());
                return;
            }

            // Single-byte operands: byte 139 is 0, byte 32 is -107 and byte 246 is 107.
            if (ms_instructions[0] >= 32 && ms_instructions[0] <= 246)
            {
                operands.Add(ms_instructions[0] - 139);
                return;
            }

            ms_instructions[1] = ReadByte();

            // Two-byte positive form: 247,0 gives 108 and 250,255 gives 3*256+255+108 = 1131.
            if (ms_instructions[0] >= 247 && ms_instructions[0] <= 250)
            {
                operands.Add((ms_instructions[0] - 247) * 256 + ms_instructions[1] + 108);
                return;
            }

            // Two-byte negative form: 251,0 gives -108 and 254,255 gives -1131.
            if (ms_instructions[0] >= 251 && ms_instructions[0] <= 254)
            {
                operands.Add((-1) * (ms_instructions[0] - 251) * 256 - ms_instructions[1] - 108);
                return;
            }

            ms_instructions[2] = ReadByte();

            // Three-byte form: a big-endian 16-bit value cast to short, so 28,FF,FF gives -1.
            if (ms_instructions[0] == 28)
            {
                operands.Add(unchecked((short)(ms_instructions[1] << 8 | ms_instructions[2])));
                return;
            }

            ms_instructions[3] = ReadByte();
            ms_instructions[4] = ReadByte();

            // Five-byte form: a big-endian 32-bit signed value. Bytes 22 to 27, 31 and 255 match
            // no form and reach the throw below, after up to four more bytes are consumed.
            if (ms_instructions[0] == 29)
            {
                operands.Add(ms_instructions[1] << 24 | ms_instructions[2] << 16 | ms_instructions[3] << 8 | ms_instructions[4]);
                return;
            }

            throw new ArgumentException(ResourceStrings2.GetString(-923522376));
        }
        /// <summary>
        /// Reads nibbles high then low, building a text number until the end nibble 0xF. Example:
        /// bytes 1A 25 FF give "1.25". The text goes to ValueConverter3.ParseDoubleOrZero.
        /// </summary>
        private double ReadRealNumber()
        {
            var builder = new StringBuilder();
            bool end = false;

            while (!end)
            {
                int i = ReadByte();
                int[] numbers = new int[2];
                numbers[0] = (i & 0xF0) >> 4;
                numbers[1] = i & 0x0F;

                for (int j = 0; j < 2; j++)
                {
                    if (numbers[j] >= 0 && numbers[j] <= 9)
                    {
                        builder.Append(ValueConverter3.IntToString(numbers[j]));
                        continue;
                    }

                    switch (numbers[j])
                    {
                        case 0x0A: builder.Append('.'); break;
                        case 0x0B: builder.Append('E'); break;
                        case 0x0C: builder.Append(ResourceStrings2.GetString(-923320028)); break;
                        case 0x0D: throw new ArgumentException(ResourceStrings2.GetString(-923522489));
                        case 0x0E: builder.Append('-'); break;
                        case 0x0F: end = true; break;
                    }
                }
            }

            return ValueConverter3.ParseDoubleOrZero(builder.ToString());
        }
        /// <summary>
        /// Advances the shared cursor; reading past the data throws IndexOutOfRangeException.
        /// </summary>
        private byte ReadByte()
        {
            return data[position++];
        }
    }

/// <summary>
/// A hatch brush holding a pattern and two boundary colors; the constructor goes through the
/// setters, so the null checks also apply at construction.
/// </summary>
internal sealed class HatchEntityAdapter : Brush3
    {
        private ArgbColor3 primaryBoundary;
        private ArgbColor3 secondaryBoundary;
        private HatchStyle2 pattern;
        public HatchEntityAdapter(HatchStyle2 pattern, ArgbColor3 secondaryBoundary, ArgbColor3 primaryBoundary) : base(BrushType3.Hatch)
        {
            SetPattern(pattern);
            SetSecondaryBoundary(secondaryBoundary);
            SetPrimaryBoundary(primaryBoundary);
        }
        public HatchStyle2 GetPattern() { return pattern; }
        public void SetPattern(HatchStyle2 value) { pattern = value; }
        public ArgbColor3 GetSecondaryBoundary() { return secondaryBoundary; }
        public void SetSecondaryBoundary(ArgbColor3 value)
        {
            if (value == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923574672));
            secondaryBoundary = value;
        }
        public ArgbColor3 GetPrimaryBoundary() { return primaryBoundary; }
        public void SetPrimaryBoundary(ArgbColor3 value)
        {
            if (value == null)
                throw new ArgumentNullException(ResourceStrings2.GetString(-923574715));
            primaryBoundary = value;
        }
    }

/// <summary>
/// Splits mesh corners into output indices, opening a new index wherever a marked edge breaks the
/// walk around a vertex; isPlanar becomes false once any edge with a neighbor is marked.
/// </summary>
internal sealed class BoundaryGraphWalker : ValueSource2
    {
        /// <summary>
        /// Indexed by corner; a marked corner makes ComputeNext return -1, which stops the walks
        /// below.
        /// </summary>
        private bool[] marked;
        /// <summary>
        /// Indexed by the vertex that topology.GetItemSize gives for a corner; a flagged vertex
        /// makes WalkComponents step back to a walk start first.
        /// </summary>
        private bool[] boundaryFlags;
        /// <summary>
        /// Maps each corner to its output index and starts at -1, so any corner the walk never
        /// reaches stays -1.
        /// </summary>
        private int[] outputIndices;
        private bool isPlanar = true;
        private IntStack shifts = new IntStack();
        private IntStack outputs = new IntStack();
        private TriangleMeshTopology topology;
        public BoundaryGraphWalker(TriangleMeshTopology meshTopology)
        {
            marked = new bool[meshTopology.GetCornerCount()];
            boundaryFlags = new bool[meshTopology.GetCapacity()];
            outputIndices = new int[meshTopology.GetCornerCount()];

            for (int i = 0; i < outputIndices.Length; i++)
                outputIndices[i] = -1;

            outputs.bwwc(meshTopology.GetCapacity());
            shifts.bwwc(meshTopology.GetCapacity());
            topology = meshTopology;
            isPlanar = true;
        }

        /// <summary>
        /// Marks corners that have no neighbor, and corner pairs whose mapped index values differ,
        /// then walks once with the mapping.
        /// </summary>
        public BoundaryGraphWalker(TriangleMesh mesh, TriangleMeshTopology meshTopology, DataAccessor accessor) : this(meshTopology)
        {
            for (int i = 0; i < topology.GetCornerCount(); i++)
            {
                int ms_index = topology.GetTriangleOf(i);

                if (topology.IsDegenerate(ms_index))
                    continue;

                int j = topology.ComputeNext(i);

                if (j < 0)
                {
                    marked[i] = true;
                    int vertex = topology.GetItemSize(topology.AdjustToMultipleOfThree(i));
                    boundaryFlags[vertex] = true;
                    vertex = topology.GetItemSize(topology.ComputeOffset(i));
                    boundaryFlags[vertex] = true;
                }
                else if (j >= i)
                {
                    int k = i;
                    int m = j;

                    // Advances k with AdjustToMultipleOfThree and m with ComputeOffset on each
                    // pass, so two position pairs are compared; the first mismatch marks both
                    // corners and ends the loop.
                    for (int n = 0; n < 2; n++)
                    {
                        k = topology.AdjustToMultipleOfThree(k);
                        m = topology.ComputeOffset(m);

                        int first = NumericHelpers.ReadIndexValue(k, mesh);
                        int second = NumericHelpers.ReadIndexValue(m, mesh);

                        if (accessor.MapIndex(first) != accessor.MapIndex(second))
                        {
                            isPlanar = false;
                            marked[i] = true;
                            marked[j] = true;

                            boundaryFlags[topology.GetItemSize(topology.AdjustToMultipleOfThree(i))] = true;
                            boundaryFlags[topology.GetItemSize(topology.ComputeOffset(i))] = true;
                            boundaryFlags[topology.GetItemSize(topology.AdjustToMultipleOfThree(j))] = true;
                            boundaryFlags[topology.GetItemSize(topology.ComputeOffset(j))] = true;
                            break;
                        }
                    }
                }
            }

            Walk(mesh, accessor);
        }

        /// <summary>
        /// Marks the edge and its neighbor, if there is one, with their vertices, as the
        /// constructor does; Walk must run again for the outputs to reflect it.
        /// </summary>
        public void MarkEdge(int edge)
        {
            marked[edge] = true;
            boundaryFlags[topology.GetItemSize(topology.AdjustToMultipleOfThree(edge))] = true;
            boundaryFlags[topology.GetItemSize(topology.ComputeOffset(edge))] = true;

            int ms_index = topology.ComputeNext(edge);

            if (ms_index >= 0)
            {
                isPlanar = false;
                marked[ms_index] = true;
                boundaryFlags[topology.GetItemSize(topology.AdjustToMultipleOfThree(ms_index))] = true;
                boundaryFlags[topology.GetItemSize(topology.ComputeOffset(ms_index))] = true;
            }
        }
        public void Walk(TriangleMesh mesh, DataAccessor accessor)
        {
            if (mesh != null && accessor != null)
                WalkComponents(true, mesh, accessor);
            else
                WalkComponents(false, null, null);
        }
        /// <summary>
        /// For each vertex with a start corner, opens an output index and records either the mapped
        /// vertex index or the running counter. A flagged vertex is first walked back with
        /// WriteValue to the corner where the walk stops, so its circuit starts at a break.
        /// </summary>
        public void WalkComponents(bool useMapping, TriangleMesh mesh, DataAccessor accessor)
        {
            int ms_index = 0;
            int i, j, k;

            for (j = 0; j < topology.GetCapacity(); j++)
            {
                i = topology.ShiftValue(j);

                if (i >= 0)
                {
                    k = ms_index;
                    ms_index = ms_index + 1;

                    if (useMapping)
                    {
                        int vertex = NumericHelpers.ReadIndexValue(i, mesh);
                        outputs.bwwd(accessor.MapIndex(vertex));
                    }
                    else
                        outputs.bwwd(k);

                    int n = i;

                    if (boundaryFlags[j])
                    {
                        i = WriteValue(n);

                        while (i >= 0)
                        {
                            n = i;
                            i = WriteValue(i);
                        }
                    }

                    outputIndices[n] = k;
                    shifts.bwwd(n);

                    i = topology.ReadValue(n);

                    // Walks forward with ReadValue until the circuit returns to n or stops at -1.
                    // Each marked corner passed starts a new output index, and the corners after
                    // it share that index.
                    while (i >= 0 && i != n)
                    {
                        if (IsMarked(topology.AdjustToMultipleOfThree(i)))
                        {
                            k = ms_index++;

                            if (useMapping)
                            {
                                int vertex = NumericHelpers.ReadIndexValue(i, mesh);
                                outputs.bwwd(accessor.MapIndex(vertex));
                            }
                            else
                                outputs.bwwd(k);

                            shifts.bwwd(i);
                        }

                        outputIndices[i] = k;
                        i = topology.ReadValue(i);
                    }
                }
            }
        }
        public bool IsMarked(int edge) { return marked[edge]; }
        /// <summary>
        /// A marked edge behaves as having no neighbor, which is what makes the derived steps below
        /// stop at marked edges.
        /// </summary>
        public override int ComputeNext(int edge)
        {
            if (IsMarked(edge))
                return -1;

            return topology.ComputeNext(edge);
        }
        /// <summary>
        /// Indexes boundaryFlags through topology.GetItemSize, not this class's GetItemSize, which
        /// returns output indices.
        /// </summary>
        public bool IsBoundaryFlagged(int edge) { return boundaryFlags[topology.GetItemSize(edge)]; }
        public override int ScaleValue(int edge) { return ComputeNext(ComputeOffset(edge)); }
        public override int ComputePrevious(int edge) { return ComputeNext(AdjustToMultipleOfThree(edge)); }
        public override int ReadValue(int edge) { return ComputeOffset(ComputeNext(ComputeOffset(edge))); }
        public override int WriteValue(int edge) { return AdjustToMultipleOfThree(ComputeNext(AdjustToMultipleOfThree(edge))); }

        [SpecialName]
        public override int GetCapacity()
        {
            return outputs.bwwa();
        }

        [SpecialName]
        public override int GetCount()
        {
            return topology.GetCount();
        }

        public override int GetItemSize(int edge) { return outputIndices[edge]; }
        public int GetOutputIndex(int index) { return outputs[index]; }
        public override int ShiftValue(int index) { return shifts[index]; }
        /// <summary>
        /// Returns true for an index whose shift entry is negative; otherwise reports whether that
        /// corner's vertex is flagged.
        /// </summary>
        public override bool __n493f8eefad6935a5089c6b75(int index)
        {
            int edge = ShiftValue(index);

            if (edge < 0)
                return true;

            return IsBoundaryFlagged(edge);
        }
        public bool GetIsPlanar() { return isPlanar; }
    }

/// <summary>
/// Writes a diametric dimension: the base common fields, then a subclass marker in group 100, the
/// radius definition point and the leader length, in that order.
/// </summary>
internal sealed class DiametricDimensionWriter : DimensionEntryWriter
    {
        protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
    {
        // The cast runs before any output, so a wrong entity type throws InvalidCastException and
        // nothing is written.
        ZenviNor.FileFormats.Cad.CadObjects.CadDiametricDimension ms_dimension = (ZenviNor.FileFormats.Cad.CadObjects.CadDiametricDimension)(object)entity;
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923319062));
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad015, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad025, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad035, ms_dimension.RadiusDefinitionPoint);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, ms_dimension.LeaderLength, false);
    }
    }

internal sealed class EntityTypeCode : FivePointPadding
    {
        /// <summary>
        /// Returns a fixed minimum height that does not depend on instance state.
        /// </summary>
        [SpecialName]
        protected override int GetMinHeight()
        {
            return 6;
        }
    }

internal sealed class DefaultTolerance : ItemKindBase
    {
        /// <summary>
        /// Returns a fixed constant that does not depend on instance state.
        /// </summary>
        [SpecialName]
        internal override double __n0eedc3885a238fdf3f77b451()
        {
            return 205;
        }
    }
