/*
 * Decodes a byte stream of opcode-tagged geometry records into per-vertex, per-corner and
 * per-attribute buffers kept in private fields with protected getters. ReadEntity resets part of
 * that state, then reads one opcode byte at a time from state.GetHeader() and dispatches to a
 * reader until opcode 0 ends the loop; an unknown opcode or a failing reader makes it return
 * false. Per-vertex readers share bit flags in UintBufferA, per-corner readers share UintBufferB
 * sized by DecodedCount, and attribute readers share FlagBuffer sized by AttributeCount. Several
 * readers pick their payload layout from whether state.GetIndex() is at least 650.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// All decode state lives in instance fields, so records read later in one ReadEntity call see the
/// flags, counts and buffers left by earlier ones. ReadEntity resets only IndexBuffer,
/// AttributeCount, BitDepth, DecodedFloats and the entity's children; everything else carries over
/// into the next call. Subclasses supply LoadIndexBuffer and may override IsEnabled. They set
/// VertexCount through TryParseHeader, InitFloats or ReadAttribute, and DecodedCount through
/// ComputeIndexCounts or SetDecodedCount, before the readers that depend on those counts run.
/// </summary>
internal abstract class MeshDecoderBase : CodecBase4
{
    /// <summary>
    /// Number of vertices carrying data in FloatBufferC. The sparse and quantized normal readers
    /// read it from the stream. ReadDenseNormals and the decoding modes of ReadCompressedNormals
    /// set it to VertexCount, and ReadVectors counts the non-zero vectors. TryParseHeader stores
    /// its second header value here.
    /// </summary>
    private int entryCount;
    protected int GetEntryCount() {
        return this.entryCount;
    }
    private void SetEntryCount(int value) {
        this.entryCount = value;
    }

    private int bitDepth;
    protected int GetBitDepth() {
        return this.bitDepth;
    }
    private void SetBitDepth(int value) {
        this.bitDepth = value;
    }

    /// <summary>
    /// One label byte per vertex from opcodes 23 and 24, flagged with bit 0x400 in UintBufferA. In
    /// the sparse form a value of 0xFF is followed by a block kept in ByteBlocks at the same index.
    /// </summary>
    private byte[] packedBytes;
    protected byte[] GetPackedBytes() {
        return this.packedBytes;
    }
    private void SetPackedBytes(byte[] value) {
        this.packedBytes = value;
    }

    /// <summary>
    /// One entry per vertex, created on the first 0xFF label. Only vertices whose label is 0xFF get
    /// an array; the rest stay null.
    /// </summary>
    private byte[][] byteBlocks;
    protected byte[][] GetByteBlocks() {
        return this.byteBlocks;
    }
    private void SetByteBlocks(byte[][] value) {
        this.byteBlocks = value;
    }

    /// <summary>
    /// Number of label entries: VertexCount for the dense label record, or the Int32 count from the
    /// stream for the sparse one.
    /// </summary>
    private int lastIndex;
    protected int GetLastIndex() {
        return this.lastIndex;
    }
    private void SetLastIndex(int value) {
        this.lastIndex = value;
    }

    /// <summary>
    /// Vertex count that sizes UintBufferA, FloatBufferC and the other per-vertex buffers. It also
    /// picks the width of vertex indices in the stream: one byte below 256, UInt16 below 65536,
    /// Int32 otherwise.
    /// </summary>
    private int vertexCount;
    protected int GetVertexCount() {
        return this.vertexCount;
    }
    private void SetVertexCount(int value) {
        this.vertexCount = value;
    }

    private int chunkSize;
    protected int GetChunkSize() {
        return this.chunkSize;
    }
    private void SetChunkSize(int value) {
        this.chunkSize = value;
    }

    private int listCount;
    protected int GetListCount() {
        return this.listCount;
    }
    private void SetListCount(int value) {
        this.listCount = value;
    }

    private int payloadSize;
    protected int GetPayloadSize() {
        return this.payloadSize;
    }
    private void SetPayloadSize(int value) {
        this.payloadSize = value;
    }

    private int pairCount;
    protected int GetPairCount() {
        return this.pairCount;
    }
    private void SetPairCount(int value) {
        this.pairCount = value;
    }

    private int faceCount;
    protected int GetFaceCount() {
        return this.faceCount;
    }
    private void SetFaceCount(int value) {
        this.faceCount = value;
    }

    private int edgeCount;
    protected int GetEdgeCount() {
        return this.edgeCount;
    }
    private void SetEdgeCount(int value) {
        this.edgeCount = value;
    }

    private int cornerCount;
    protected int GetCornerCount() {
        return this.cornerCount;
    }
    private void SetCornerCount(int value) {
        this.cornerCount = value;
    }

    private int weightCount;
    protected int GetWeightCount() {
        return this.weightCount;
    }
    private void SetWeightCount(int value) {
        this.weightCount = value;
    }

    private int tailCount;
    protected int GetTailCount() {
        return this.tailCount;
    }
    private void SetTailCount(int value) {
        this.tailCount = value;
    }

    private int midCount;
    protected int GetMidCount() {
        return this.midCount;
    }
    private void SetMidCount(int value) {
        this.midCount = value;
    }

    private int headCount;
    protected int GetHeadCount() {
        return this.headCount;
    }
    private void SetHeadCount(int value) {
        this.headCount = value;
    }

    private int sideCount;
    protected int GetSideCount() {
        return this.sideCount;
    }
    private void SetSideCount(int value) {
        this.sideCount = value;
    }

    private int normalCount;
    protected int GetNormalCount() {
        return this.normalCount;
    }
    private void SetNormalCount(int value) {
        this.normalCount = value;
    }

    private float[] positions;
    protected float[] GetPositions() {
        return this.positions;
    }
    private void SetPositions(float[] value) {
        this.positions = value;
    }

    private float[] tangents;
    protected float[] GetTangents() {
        return this.tangents;
    }
    private void SetTangents(float[] value) {
        this.tangents = value;
    }

    private float[] uvCoords;
    protected float[] GetUvCoords() {
        return this.uvCoords;
    }
    private void SetUvCoords(float[] value) {
        this.uvCoords = value;
    }

    private float[] normals;
    protected float[] GetNormals() {
        return this.normals;
    }
    private void SetNormals(float[] value) {
        this.normals = value;
    }

    private byte[] positionBytes;
    protected byte[] GetPositionBytes() {
        return this.positionBytes;
    }
    private void SetPositionBytes(byte[] value) {
        this.positionBytes = value;
    }

    private byte[] uvBytes;
    protected byte[] GetUvBytes() {
        return this.uvBytes;
    }
    private void SetUvBytes(byte[] value) {
        this.uvBytes = value;
    }

    /// <summary>
    /// One entry per attribute. ReadAttributeUvBytes fills an entry only when that attribute's UV
    /// byte is 0xFF; the other entries stay null.
    /// </summary>
    private byte[][] extraBlocks;
    protected byte[][] GetExtraBlocks() {
        return this.extraBlocks;
    }
    private void SetExtraBlocks(byte[][] value) {
        this.extraBlocks = value;
    }

    /// <summary>
    /// Per-attribute bit set: 0x001 marks Positions, 0x002 Tangents, 0x004 Normals, 0x008
    /// PositionBytes, 0x010 UvBytes and 0x020 UvCoords. InitAttributeFlags creates it lazily with
    /// AttributeCount entries.
    /// </summary>
    private uint[] flagBuffer;
    protected uint[] GetFlagBuffer() {
        return this.flagBuffer;
    }
    private void SetFlagBuffer(uint[] value) {
        this.flagBuffer = value;
    }

    /// <summary>
    /// ReadEntity leaves this at -1, which tells InitAttributeFlags to call LoadIndexBuffer first.
    /// The protected setter lets a subclass store the real count, which sizes FlagBuffer and every
    /// attribute buffer.
    /// </summary>
    private int attributeCount;
    protected int GetAttributeCount() {
        return this.attributeCount;
    }
    protected void SetAttributeCount(int value) {
        this.attributeCount = value;
    }

    private int sectionCount;
    protected int GetSectionCount() {
        return this.sectionCount;
    }
    private void SetSectionCount(int value) {
        this.sectionCount = value;
    }

    private int offsetCount;
    protected int GetOffsetCount() {
        return this.offsetCount;
    }
    private void SetOffsetCount(int value) {
        this.offsetCount = value;
    }

    private int valueCount;
    protected int GetValueCount() {
        return this.valueCount;
    }
    private void SetValueCount(int value) {
        this.valueCount = value;
    }

    private int seedValue;
    protected int GetSeedValue() {
        return this.seedValue;
    }
    private void SetSeedValue(int value) {
        this.seedValue = value;
    }

    private int bitWidth;
    protected int GetBitWidth() {
        return this.bitWidth;
    }
    private void SetBitWidth(int value) {
        this.bitWidth = value;
    }

    private int symbolCount;
    protected int GetSymbolCount() {
        return this.symbolCount;
    }
    private void SetSymbolCount(int value) {
        this.symbolCount = value;
    }

    /// <summary>
    /// ReadEntity clears this. InitAttributeFlags refuses to build FlagBuffer while it is null, so
    /// opcodes 71 to 82 fail until a subclass sets it.
    /// </summary>
    private int[] indexBuffer;
    protected int[] GetIndexBuffer() {
        return this.indexBuffer;
    }
    protected void SetIndexBuffer(int[] value) {
        this.indexBuffer = value;
    }

    /// <summary>
    /// Per-corner vectors, three floats per corner, filled by the readers for opcodes 33 and 34 and
    /// flagged with bit 0x01 in UintBufferB. ReadCornerNormals passes this array to
    /// entity.SetKnots.
    /// </summary>
    private float[] floatBufferA;
    protected float[] GetFloatBufferA() {
        return this.floatBufferA;
    }
    private void SetFloatBufferA(float[] value) {
        this.floatBufferA = value;
    }

    /// <summary>
    /// One float per corner from opcodes 35 and 36, flagged with bit 0x02 in UintBufferB and
    /// counted by NormalCount.
    /// </summary>
    private float[] floatBufferB;
    protected float[] GetFloatBufferB() {
        return this.floatBufferB;
    }
    private void SetFloatBufferB(float[] value) {
        this.floatBufferB = value;
    }

    /// <summary>
    /// Per-vertex vectors, three floats per vertex, written by the readers for opcodes 1, 2 and 17
    /// to 20 and flagged with bit 0x01 in UintBufferA.
    /// </summary>
    private float[] floatBufferC;
    protected float[] GetFloatBufferC() {
        return this.floatBufferC;
    }
    private void SetFloatBufferC(float[] value) {
        this.floatBufferC = value;
    }

    /// <summary>
    /// Per-vertex values from opcodes 3, 4, 27 and 28, with PrecisionByte floats per vertex and
    /// flag bit 0x02. InitTexCoords drops the array when the precision changes.
    /// </summary>
    private float[] floatBufferD;
    protected float[] GetFloatBufferD() {
        return this.floatBufferD;
    }
    private void SetFloatBufferD(float[] value) {
        this.floatBufferD = value;
    }

    /// <summary>
    /// Three floats per vertex from opcodes 5 and 6, flag bit 0x04, counted by FaceCount.
    /// </summary>
    private float[] floatBufferE;
    protected float[] GetFloatBufferE() {
        return this.floatBufferE;
    }
    private void SetFloatBufferE(float[] value) {
        this.floatBufferE = value;
    }

    /// <summary>
    /// Three floats per vertex from opcodes 7 and 8, flag bit 0x08, counted by EdgeCount.
    /// </summary>
    private float[] floatBufferF;
    protected float[] GetFloatBufferF() {
        return this.floatBufferF;
    }
    private void SetFloatBufferF(float[] value) {
        this.floatBufferF = value;
    }

    /// <summary>
    /// Three floats per vertex from opcodes 9 and 10, flag bit 0x10, counted by CornerCount.
    /// </summary>
    private float[] floatBufferG;
    protected float[] GetFloatBufferG() {
        return this.floatBufferG;
    }
    private void SetFloatBufferG(float[] value) {
        this.floatBufferG = value;
    }

    /// <summary>
    /// One float per vertex from opcodes 25 and 26, flag bit 0x200, counted by WeightCount.
    /// </summary>
    private float[] floatBufferH;
    protected float[] GetFloatBufferH() {
        return this.floatBufferH;
    }
    private void SetFloatBufferH(float[] value) {
        this.floatBufferH = value;
    }

    /// <summary>
    /// One float per vertex from opcodes 15 and 16, flag bit 0x80, counted by TailCount.
    /// </summary>
    private float[] floatBufferI;
    protected float[] GetFloatBufferI() {
        return this.floatBufferI;
    }
    private void SetFloatBufferI(float[] value) {
        this.floatBufferI = value;
    }

    /// <summary>
    /// One float per vertex from opcodes 11 and 12, flag bit 0x20, counted by HeadCount.
    /// </summary>
    private float[] floatBufferJ;
    protected float[] GetFloatBufferJ() {
        return this.floatBufferJ;
    }
    private void SetFloatBufferJ(float[] value) {
        this.floatBufferJ = value;
    }

    /// <summary>
    /// One byte per vertex from opcodes 21 and 22, flag bit 0x100, counted by ChunkSize.
    /// </summary>
    private byte[] byteBufferA;
    protected byte[] GetByteBufferA() {
        return this.byteBufferA;
    }
    private void SetByteBufferA(byte[] value) {
        this.byteBufferA = value;
    }

    /// <summary>
    /// One byte per corner from opcodes 39 and 40, flag bit 0x08 in UintBufferB, counted by
    /// ListCount.
    /// </summary>
    private byte[] byteBufferB;
    protected byte[] GetByteBufferB() {
        return this.byteBufferB;
    }
    private void SetByteBufferB(byte[] value) {
        this.byteBufferB = value;
    }

    /// <summary>
    /// One byte per corner from opcodes 41 and 42, flag bit 0x10 in UintBufferB, counted by
    /// PayloadSize.
    /// </summary>
    private byte[] byteBufferC;
    protected byte[] GetByteBufferC() {
        return this.byteBufferC;
    }
    private void SetByteBufferC(byte[] value) {
        this.byteBufferC = value;
    }

    /// <summary>
    /// Three floats per corner from opcodes 37 and 38, flag bit 0x04 in UintBufferB, counted by
    /// PairCount.
    /// </summary>
    private float[] floatBufferK;
    protected float[] GetFloatBufferK() {
        return this.floatBufferK;
    }
    private void SetFloatBufferK(float[] value) {
        this.floatBufferK = value;
    }

    /// <summary>
    /// One float per vertex from opcodes 13 and 14, flag bit 0x40, counted by MidCount.
    /// </summary>
    private float[] floatBufferL;
    protected float[] GetFloatBufferL() {
        return this.floatBufferL;
    }
    private void SetFloatBufferL(float[] value) {
        this.floatBufferL = value;
    }

    /// <summary>
    /// Per-vertex flags, one uint per vertex. Bit 0x01 is FloatBufferC, 0x02 FloatBufferD,
    /// 0x04/0x08/0x10 buffers E/F/G, 0x20/0x40/0x80 buffers J/L/I, 0x100 ByteBufferA, 0x200
    /// FloatBufferH and 0x400 PackedBytes. ReadEntity creates it only when it is null.
    /// </summary>
    private uint[] uintBufferA;
    protected uint[] GetUintBufferA() {
        return this.uintBufferA;
    }
    private void SetUintBufferA(uint[] value) {
        this.uintBufferA = value;
    }

    /// <summary>
    /// Per-corner flags with DecodedCount entries. Bit 0x01 is FloatBufferA, 0x02 FloatBufferB,
    /// 0x04 FloatBufferK, 0x08 ByteBufferB and 0x10 ByteBufferC. It is created before the first
    /// corner opcode is handled.
    /// </summary>
    private uint[] uintBufferB;
    protected uint[] GetUintBufferB() {
        return this.uintBufferB;
    }
    private void SetUintBufferB(uint[] value) {
        this.uintBufferB = value;
    }

    /// <summary>
    /// One int per corner, decoded by ReadCornerIndices in one of four layouts.
    /// </summary>
    private int[] intBuffer;
    protected int[] GetIntBuffer() {
        return this.intBuffer;
    }
    private void SetIntBuffer(int[] value) {
        this.intBuffer = value;
    }

    /// <summary>
    /// Mode byte of the last record that read one. ReadBlock also sets it to 4 without reading.
    /// </summary>
    private byte modeByte;
    protected byte GetModeByte() {
        return this.modeByte;
    }
    private void SetModeByte(byte value) {
        this.modeByte = value;
    }

    /// <summary>
    /// Type byte of the last packed record, passed to PixelDecoder.UnpackSamples. In the older
    /// ReadCompressedNormals layout it also gives the bits per vertex for modes other than 0x01 and
    /// 0x07.
    /// </summary>
    private byte typeByte;
    protected byte GetTypeByte() {
        return this.typeByte;
    }
    private void SetTypeByte(byte value) {
        this.typeByte = value;
    }

    private byte opcode;
    protected byte GetOpcode() {
        return this.opcode;
    }
    private void SetOpcode(byte value) {
        this.opcode = value;
    }

    /// <summary>
    /// Components per vertex in FloatBufferD. It survives between calls and is the fallback
    /// InitTexCoords uses when it gets a precision of zero or less.
    /// </summary>
    private byte precisionByte;
    protected byte GetPrecisionByte() {
        return this.precisionByte;
    }
    private void SetPrecisionByte(byte value) {
        this.precisionByte = value;
    }

    /// <summary>
    /// Number of vertices with FloatBufferD values: the stream count for opcode 27 and the opcode 4
    /// variants, and VertexCount for dense records.
    /// </summary>
    private int quantCount;
    protected int GetQuantCount() {
        return this.quantCount;
    }
    private void SetQuantCount(int value) {
        this.quantCount = value;
    }

    private int stepCount;
    protected int GetStepCount() {
        return this.stepCount;
    }
    private void SetStepCount(int value) {
        this.stepCount = value;
    }

    /// <summary>
    /// Payload length in bytes of the current record. In ReadCornerIndices it first holds an
    /// element count and is then multiplied by four.
    /// </summary>
    private int bufferSize;
    protected int GetBufferSize() {
        return this.bufferSize;
    }
    private void SetBufferSize(int value) {
        this.bufferSize = value;
    }

    /// <summary>
    /// Raw payload of the most recent packed record. Several readers replace it with the array
    /// returned by the header read, so its length follows the last payload rather than any fixed
    /// size.
    /// </summary>
    private byte[] encodedBytes;
    protected byte[] GetEncodedBytes() {
        return this.encodedBytes;
    }
    private void SetEncodedBytes(byte[] value) {
        this.encodedBytes = value;
    }

    /// <summary>
    /// A 256-float scratch array created by ReadEntity. Readers load per-record parameters into its
    /// front, six floats for scalar and corner-value records or two per component for texture
    /// records, and pass it to PixelDecoder as the table argument.
    /// </summary>
    private float[] decodedFloats;
    protected float[] GetDecodedFloats() {
        return this.decodedFloats;
    }
    private void SetDecodedFloats(float[] value) {
        this.decodedFloats = value;
    }

    /// <summary>
    /// This fixed 256 sizes DecodedFloats and caps ReadFloatArray. ReadAttribute fills all 256
    /// entries on each successful call with a non-zero vertex count.
    /// </summary>
    protected int GetSymbolLimit() {
        return 256;
    }

    /// <summary>
    /// Number of corners, computed by ComputeIndexCounts or set by a subclass. It sizes
    /// UintBufferB, FloatBufferA, FloatBufferB, FloatBufferK, IntBuffer and the corner byte
    /// buffers. It also picks the width of corner indices in the stream.
    /// </summary>
    private int decodedCount;
    protected int GetDecodedCount() {
        return this.decodedCount;
    }
    protected void SetDecodedCount(int value) {
        this.decodedCount = value;
    }

    /// <summary>
    /// Decodes one entity. After the null checks it resets the index buffer, the attribute count
    /// and the scratch floats, gives the entity an empty child list and makes sure UintBufferA
    /// exists, then loops over opcode records. Each pass reads one opcode byte and runs the
    /// matching reader, which consumes that record's bytes. Opcode 0 is accepted and ends the loop,
    /// so the stream has to close with a zero byte. This method has no try block, so an exception
    /// from reading the opcode byte reaches the caller, while the readers turn their own exceptions
    /// into false.
    /// </summary>
    internal override bool ReadEntity(IRenderState2 state, StyledElement element)
    {
        PathEntityBase entity;
        if (state == null)
            return false;
        entity = element as PathEntityBase;
        if (entity == null)
            return false;
        if (state.GetHeader() == null)
            return false;
        SetIndexBuffer(null);
        SetAttributeCount(0);
        SetBitDepth(0);
        // A fresh array on each call, so parameters loaded by one entity's records never leak into
        // the next entity.
        SetDecodedFloats(new float[GetSymbolLimit()]);
        // Children from opcode 99 are appended to this list, which replaces any list the entity
        // already had.
        entity.SetChildren(new List<StyledElement>());
        // -1 is the value InitAttributeFlags tests to decide that LoadIndexBuffer still has to
        // run.
        SetAttributeCount(-1);
        // Flags from a previous call are kept when UintBufferA is not null. Otherwise InitFlags
        // sizes it from the current VertexCount, so VertexCount has to be set before ReadEntity
        // runs.
        if (GetUintBufferA() == null)
        {
            if (!InitFlags(null, entity)) return false;
        }
        while (true)
        {
            // Only one byte is read here. The next opcode is found only if the reader below
            // consumed exactly the rest of its record.
            SetOpcode(state.GetHeader().ReadBytes(1)[0]);
            switch (GetOpcode())
            {
                // Opcode 0 reads nothing; the test after the switch then leaves the loop.
                case  0:
                    break;
                case  3:
                case 28:
                    if (!ReadTexCoords(state, entity)) return false;
                    break;
                case  4:
                case 27:
                    if (!ReadSparseTexCoords(state, entity)) return false;
                    break;
                case 17:
                case 19:
                    if (!ReadDenseNormals(state, entity)) return false;
                    break;
                case 18:
                case 20:
                    if (!ReadSparseNormals(state, entity)) return false;
                    break;
                case  1:
                    // The two normal readers for opcodes 1 and 2 need no entity. They write
                    // FloatBufferC and flag bit 0x01 in UintBufferA, which has to exist already.
                    if (!ReadCompressedNormals(state)) return false; 
                    break;
                case  2:
                    if (!ReadQuantizedNormals(state)) return false; 
                    break;
                // Opcode 99 hands the following bytes to a nested codec chosen by the next byte.
                case 99:
                    if (!ReadAttributeSection(state, entity)) return false; 
                    break;
                // Corner opcodes create UintBufferB on first use from DecodedCount.
                // ComputeIndexCounts or SetDecodedCount must therefore run before ReadEntity when
                // the stream holds opcodes 33 to 42 or 51.
                case 33:
                    if (GetUintBufferB() == null && !InitCornerFlags(null)) return false;
                    if (!ReadCornerNormals(state, entity)) return false; 
                    break;
                case 34:
                    if (GetUintBufferB() == null && !InitCornerFlags(null)) return false;
                    if (!ReadSparseCornerNormals(state)) return false; 
                    break;
                case 35:
                    if (GetUintBufferB() == null && !InitCornerFlags(null)) return false;
                    if (!ReadCornerValues(state)) return false; 
                    break;
                case 36:
                    if (GetUintBufferB() == null && !InitCornerFlags(null)) return false;
                    if (!ReadSparseCornerValues(state)) return false; 
                    break;
                case 51:
                    if (GetUintBufferB() == null && !InitCornerFlags(null)) return false;
                    if (!ReadCornerIndices(state)) return false; 
                    break;
                case  5:
                case  7:
                case  9:
                    // The opcode itself is passed on, so the reader can pick the target buffer,
                    // flag bit and count field from it.
                    if (!ReadColors(state, GetOpcode())) return false;
                    break;
                case  6:
                case  8:
                case 10:
                    if (!ReadSparseColors(state, GetOpcode())) return false;
                    break;
                case 11:
                case 13:
                case 15:
                    if (!ReadScalars(state, GetOpcode())) return false;
                    break;
                case 12:
                case 14:
                case 16:
                    if (!ReadSparseScalars(state, GetOpcode())) return false;
                    break;
                case 21:
                case 22:
                    // Opcodes 21 to 26 handle per-vertex bytes, labels and floats. In each pair
                    // the first opcode is the dense form and the second the sparse form with a
                    // vertex list.
                    if (!ReadVertexBytes(state, entity)) return false; 
                    break;
                case 23:
                case 24:
                    if (!ReadVertexLabels(state, entity)) return false; 
                    break;
                case 25:
                case 26:
                    if (!ReadVertexWeights(state, entity)) return false; 
                    break;
                case 39:
                case 40:
                    if (GetUintBufferB() == null && !InitCornerFlags(null)) return false;
                    if (!ReadCornerBytesA(state, entity)) return false; 
                    break;
                case 41:
                case 42:
                    if (GetUintBufferB() == null && !InitCornerFlags(null)) return false;
                    if (!ReadCornerBytesB(state, entity)) return false; 
                    break;
                case 37:
                case 38:
                    if (GetUintBufferB() == null && !InitCornerFlags(null)) return false;
                    if (!ReadCornerDirections(state)) return false; 
                    break;
                case 77:
                case 78:
                    // Attribute opcodes 71 to 82 build FlagBuffer on first use, which may call
                    // LoadIndexBuffer. With the base LoadIndexBuffer these opcodes make ReadEntity
                    // return false.
                    if (GetFlagBuffer() == null && !InitAttributeFlags(null, entity)) return false;
                    if (!ReadAttributePositionBytes(state, entity)) return false; 
                    break;
                case 79:
                case 80:
                    if (GetFlagBuffer() == null && !InitAttributeFlags(null, entity)) return false;
                    if (!ReadAttributeUvBytes(state, entity)) return false; 
                    break;
                case 71:
                case 72:
                    if (GetFlagBuffer() == null && !InitAttributeFlags(null, entity)) return false;
                    if (!ReadAttributePositions(state, entity)) return false; 
                    break;
                case 73:
                case 74:
                    if (GetFlagBuffer() == null && !InitAttributeFlags(null, entity)) return false;
                    if (!ReadAttributeTangents(state, entity)) return false; 
                    break;
                case 75:
                case 76:
                    if (GetFlagBuffer() == null && !InitAttributeFlags(null, entity)) return false;
                    if (!ReadAttributeNormals(state, entity)) return false; 
                    break;
                case 81:
                case 82:
                    if (GetFlagBuffer() == null && !InitAttributeFlags(null, entity)) return false;
                    if (!ReadAttributeUvCoords(state, entity)) return false; 
                    break;
                // Any opcode not listed stops decoding with false. Only the readers know their
                // record lengths, so an unknown record cannot be skipped.
                default:
                    return false;
            }
            if (GetOpcode() == 0)
                break;
        }
        return true;
    }

    /// <summary>
    /// The base version returns false, so InitAttributeFlags fails while AttributeCount is -1. An
    /// override has to leave IndexBuffer non-null and AttributeCount at the number of attributes:
    /// InitAttributeFlags checks the first and sizes FlagBuffer by the second.
    /// </summary>
    protected virtual bool LoadIndexBuffer(PathEntityBase entity) {
        return false;
    }

    /// <summary>
    /// InitAttributeFlags calls this after allocating FlagBuffer. A false result makes the
    /// attribute opcode fail, although FlagBuffer stays allocated.
    /// </summary>
    protected virtual bool IsEnabled() {
        return true;
    }

    /// <summary>
    /// Overload without the degree test: when state, entity and header are present it reads the
    /// mode byte from the stream.
    /// </summary>
    protected bool ReadBlock(IRenderState2 state, PathEntityBase entity)
    {
        return ReadBlock(state, false, entity);
    }

    /// <summary>
    /// With checkDegree set, an entity whose degree has neither bit 0x01 nor bit 0x40 gets mode 4
    /// and nothing is read. For example, degree 0x02 gives 0x02 &amp; 0x41 == 0 and mode 4, while
    /// degree 0x40 leads to a read. Otherwise one header byte becomes ModeByte, and a failed read
    /// returns false. The entity check comes first, so a null entity fails even when the degree
    /// test would have applied.
    /// </summary>
    protected bool ReadBlock(IRenderState2 state, bool checkDegree, PathEntityBase entity)
    {
        if (entity == null)
            return false;
        if (checkDegree && (entity.GetDegree() & 0x41) == 0) {
            SetModeByte(4);
            return true;
        }
        if (state == null)
            return false;
        if (state.GetHeader() == null)
            return false;
        try {
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads one byte from the header and stores it as the entity's degree, which ReadBlock and
    /// ComputeIndexCounts later test. Null arguments or a failed read give false.
    /// </summary>
    protected bool WriteChunk(IRenderState2 state, PathEntityBase entity)
    {
        if (state == null)
            return false;
        if (entity == null)
            return false;
        if (state.GetHeader() == null)
            return false;
        try {
            entity.SetDegree(state.GetHeader().ReadBytes(1)[0]);
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sets the degree directly without touching the stream; a null entity is ignored.
    /// </summary>
    protected void WriteByte(byte value, PathEntityBase entity) {
        if (entity != null)
            entity.SetDegree(value);
    }

    /// <summary>
    /// Walks counts as consecutive records, each a signed length n followed by |n| entries, so the
    /// cursor moves by |n|+1. With degree bit 0x04 set, each record adds n-2 to DecodedCount.
    /// Without it, each positive record adds one and the others add nothing. For
    /// {3,a,b,c,4,a,b,c,d} the total is (3-2)+(4-2)=3 with the bit and 2 without it. A zero length
    /// moves the cursor by one. A null counts array throws here, since nothing catches it.
    /// </summary>
    protected bool ComputeIndexCounts(int[] counts, PathEntityBase entity) {
        int i;
        if (entity == null)
            return false;
        if (((entity.GetDegree() & 0x04) != 0))
        {
            SetDecodedCount(0);
            i = 0;
            while (i < counts.Length)
            {
                SetDecodedCount(GetDecodedCount() + (counts[i] - 2));
                if (counts[i] > 0)
                    i += counts[i] + 1;
                else
                    i += (-counts[i]) + 1;
            }
        } else
        {
            SetDecodedCount(0);
            i = 0;
            while (i < counts.Length)
            {
                if (counts[i] > 0) {
                    SetDecodedCount(GetDecodedCount() + 1);
                    i += counts[i] + 1;
                }
                else
                    i += (-counts[i]) + 1;
            }
        }
        return true;
    }

    /// <summary>
    /// Reads one byte and stores it as the entity's order. ReadAttribute later tests bit 8 of that
    /// order to take its 256 table floats from state.GetWeights() instead of the stream.
    /// </summary>
    protected bool WriteWord(IRenderState2 state, PathEntityBase entity)
    {
        if (state == null)
            return false;
        if (entity == null)
            return false;
        if (state.GetHeader() == null)
            return false;
        try {
            entity.SetOrder(state.GetHeader().ReadBytes(1)[0]);
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads an Int32 byte count, then that many bytes into EncodedBytes, which the packed readers
    /// pass on to PixelDecoder. An exception from either read returns false.
    /// </summary>
    protected bool ReadVertexData(IRenderState2 state)
    {
        if (state == null)
            return false;
        if (state.GetHeader() == null)
            return false;
        try {
            SetBufferSize(state.GetHeader().ReadInt32());
            if (GetEncodedBytes() == null || GetEncodedBytes().Length < GetBufferSize())
                SetEncodedBytes(new byte[Math.Max(GetBufferSize(), 3 * GetVertexCount())]);
            SetEncodedBytes(state.GetHeader().ReadBytes(GetBufferSize()));
        } catch(Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Looks the key up through state.TryGetValue and stores the value in StepCount. A missing key
    /// returns false and leaves StepCount unchanged.
    /// </summary>
    protected bool ReadLength(IRenderState2 state, int key) {
        if (state == null)
            return false;
        try { 
            int length;
            if (!state.TryGetValue(key, out length))
                return false;
            SetStepCount(length);
        } catch(Exception) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reads count floats into the front of DecodedFloats; a count above 256 is rejected before
    /// anything is read. An exception partway through returns false but leaves the floats already
    /// read in place.
    /// </summary>
    protected bool ReadFloatArray(IRenderState2 state, int count)
    {
        int i;
        if (state == null)
            return false;
        if (state.GetHeader() == null)
            return false;
        if (count > GetSymbolLimit())
            return false;
        try {
            for (i = 0; i < count; ++i)
            {
                GetDecodedFloats()[i] = state.GetHeader().ReadSingle();
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads a nested entity. A codec id byte of 0 means no child and succeeds without reading
    /// more. Any other id must be registered in state.GetCodecFactories(). The factory's codec
    /// creates a child element and reads it from the same state, so the child's bytes follow
    /// directly in the stream. The child is added to this entity's children only when that read
    /// succeeds. A nested codec derived from this class runs its own opcode loop up to its own 0
    /// opcode.
    /// </summary>
    protected bool ReadAttributeSection(IRenderState2 state, PathEntityBase entity) {
        byte codecId;
        if (state == null)
            return false;
        if (entity == null)
            return false;
        if (state.GetHeader() == null)
            return false;
        try {
            codecId = state.GetHeader().ReadBytes(1)[0];
            if (codecId == 0)
                return true;
            if (!state.GetCodecFactories().ContainsKey(codecId))
                return false;
            Func<CodecBase4> factory = state.GetCodecFactories()[codecId];
            CodecBase4 codec = factory();
            if (codec == null)
                return false;
            StyledElement child = codec.CreateEntity();
            if (!codec.ReadEntity(state, child)) {
                return false;
            }
            entity.GetChildren().Add(child);
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Delegates to GeometryDecoder.TryReadHeader. On success it stores the count as VertexCount
    /// and the second value as EntryCount, passing read through unchanged; on failure nothing is
    /// stored.
    /// </summary>
    protected bool TryParseHeader(byte[] data, out int read) {
        int count, remaining;
        if (!GeometryDecoder.TryReadHeader(data, out count, out remaining, out read))
            return false;

        SetVertexCount(count);
        SetEntryCount(remaining);

        return true;
    }

    /// <summary>
    /// Sets VertexCount and gives the entity a zeroed weight array of three floats per vertex, for
    /// example 12 floats for a count of 4. Source values are copied only when source holds at least
    /// that many; a null or shorter source still returns true, leaving zeros.
    /// </summary>
    protected bool InitFloats(int count, float[] source, PathEntityBase entity)
    {
        int i;
        if (entity == null)
            return false;
        SetVertexCount(count);
        entity.SetWeights(new float[GetVertexCount() * 3]);
        if (source == null)
            return true;
        if (source.Length < entity.GetWeights().Length)
            return true;
        for (i = 0; i < entity.GetWeights().Length; ++i)
        {
            entity.GetWeights()[i] = source[i];
        }
        return true;
    }

    /// <summary>
    /// Reads per-vertex triples into the entity's weights. A null state throws instead of returning
    /// false, because that check sits outside the try. A vertex count of zero returns true at once,
    /// reading nothing more and leaving the weights untouched. The 256 table floats come from
    /// state.GetWeights() when order bit 8 is set and from the stream otherwise. A type byte and
    /// the payload follow.
    /// </summary>
    protected bool ReadAttribute(IRenderState2 state, PathEntityBase entity) {
        int i;
        if (state == null)
            throw new Exception("Input readed is null.");
        if (entity == null)
            return false;
        if (state.GetHeader() == null)
            return false;
        try {
            SetVertexCount(state.GetHeader().ReadInt32());
            if (GetVertexCount() == 0)
                return true;
            if ((entity.GetOrder() & 8) != 0) {
                if (state.GetWeights() == null)
                    return false;
                for (i = 0; i < GetSymbolLimit(); ++i)
                    GetDecodedFloats()[i] = state.GetWeights()[i];
            } else {
                ReadFloatArray(state, GetSymbolLimit());
            }

            SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
            // Below 650 the payload length is not stored and is taken as three bytes per vertex,
            // so 10 vertices read 30 bytes.
            if (state.GetIndex() >= 650) {
                SetBufferSize(state.GetHeader().ReadInt32());
            } else {
                SetBufferSize(3 * GetVertexCount());
            }

            SetEncodedBytes(state.GetHeader().ReadBytes(GetBufferSize()));

            var v = entity.GetWeights();
            // Type 0x08 and streams below 650 decode as three-byte rows through ExpandTripletRows;
            // other types go through UnpackSamples with three components. Both calls get the
            // weight array by ref, and the result is stored back on the entity.
            if (state.GetIndex() >= 650 && GetTypeByte() != 0x08)
            {
                if (!PixelDecoder.UnpackSamples(GetVertexCount(), 3, GetTypeByte(), GetDecodedFloats(), GetEncodedBytes(), ref v))
                    return false;
                entity.SetWeights(v);
            }
            else
            {
                if (!PixelDecoder.ExpandTripletRows(GetVertexCount(), GetEncodedBytes(), ref v, GetDecodedFloats()))
                    return false;
                entity.SetWeights(v);
            }
        } catch(Exception) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Replaces UintBufferA with VertexCount zeroed flags, dropping every bit set earlier. Given
    /// flags are copied only when their length equals the entity's weight array length. Any other
    /// length still returns true with all flags clear, and a null flags argument returns before the
    /// weights are looked at.
    /// </summary>
    protected bool InitFlags(uint[] flags, PathEntityBase entity)
    {
        if (entity == null)
            return false;
        SetUintBufferA(new uint[GetVertexCount()]);
        if (flags == null)
            return true;
        if (flags.Length != entity.GetWeights().Length)
            return true;
        for (int i = 0; i < flags.Length; ++i)
            GetUintBufferA()[i] = flags[i];
        return true;
    }

    /// <summary>
    /// Replaces FloatBufferC with a zeroed array of three floats per vertex. When vectors are
    /// given, it copies them, creates UintBufferA if it is missing, and counts in EntryCount the
    /// vertices with any component above float.Epsilon in magnitude, marking them with bit 0x01. A
    /// vertex of (0,0,0.001) counts and (0,0,0) does not. With null vectors only the buffer is
    /// reset, and EntryCount and the flags are untouched.
    /// </summary>
    protected bool ReadVectors(float[] vectors, PathEntityBase entity) {
        int i;
        try {
            SetFloatBufferC(new float[3 * GetVertexCount()]);
            if (vectors != null) {
                if (GetUintBufferA() == null)
                    InitFlags(null, entity);
                for (i = 0; i < 3*GetVertexCount(); ++i)
                    GetFloatBufferC()[i] = vectors[i];
                SetEntryCount(0);
                for (i = 0; i < GetVertexCount(); ++i) {
                    if (Math.Abs(vectors[3*i]) > float.Epsilon || Math.Abs(vectors[3*i+1]) > float.Epsilon || Math.Abs(vectors[3*i+2]) > float.Epsilon) {
                        SetEntryCount(GetEntryCount()+1);
                        GetUintBufferA()[i] |= 0x01;
                    }
                }
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Converts count angle pairs (theta, phi) into unit vectors (sin phi cos theta, cos phi, sin
    /// phi sin theta); pair i at 2i becomes vector i at 3i. It walks from the last pair to the
    /// first, so angles and result may be the same array: writing 3i..3i+2 only touches slots at or
    /// above 2i, which hold pairs already converted. A forward walk would write vector 1 into slots
    /// 3 to 5 and destroy pair 2 at slots 4 and 5. When flags is given, entries without the mask
    /// bit become zero vectors.
    /// </summary>
    private bool SphericalToCartesian(uint[] flags, int mask, int count, float[] angles, ref float[] result)
    {
        int flagIndex, angleIndex, outIndex;
        try
        {
            flagIndex = 0;
            // A count of zero makes the start index negative, so the first array access throws and
            // the method returns false.
            angleIndex = 2 * (count - 1);
            outIndex = 3 * (count - 1);
            if (flags != null)
                flagIndex += count - 1;
            while (true)
            {
                if (flags == null || (flags[flagIndex] & mask) != 0)
                {
                    float theta = angles[angleIndex];
                    float phi = angles[angleIndex + 1];
                    float sinPhi = (float)Math.Sin(phi);
                    result[outIndex+0] = sinPhi * (float)Math.Cos(theta);
                    result[outIndex+1] = (float)Math.Cos(phi);
                    result[outIndex+2] = sinPhi * (float)Math.Sin(theta);
                }
                else
                    result[outIndex+0] = result[outIndex+1] = result[outIndex+2] = 0.0f;
                if (angleIndex == 0)
                    break;
                if (flagIndex != 0)
                    flagIndex--;
                angleIndex -= 2;
                outIndex -= 3;
            }
        }
        catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 18 stores three floats per listed vertex and opcode 20 stores two angles. The count
    /// and each index use the vertex-count width; with 300 vertices both are UInt16.
    /// ReadVectors(null) zeroes FloatBufferC but keeps UintBufferA. Any bit 0x01 left by an earlier
    /// record therefore also selects a vertex whose values are read here.
    /// </summary>
    private bool ReadSparseNormals(IRenderState2 state, PathEntityBase entity)
    {
        try {
            if (GetOpcode() != 18 && GetOpcode() != 20)
                return false;
            if (GetVertexCount() < 256)
                SetEntryCount(state.GetHeader().ReadBytes(1)[0]);
            else if (GetVertexCount() < 65536)
                SetEntryCount(state.GetHeader().ReadUInt16());
            else
                SetEntryCount(state.GetHeader().ReadInt32());
            if (GetEntryCount() > GetVertexCount())
                return false;

            if (!ReadVectors(null, entity))
                return false;

            for (int i = 0; i < GetEntryCount(); ++i) {
                int b;

                if (GetVertexCount() < 256)
                    b = state.GetHeader().ReadBytes(1)[0];
                else if (GetVertexCount() < 65536)
                    b = state.GetHeader().ReadUInt16();
                else
                    b = state.GetHeader().ReadInt32();

                if (b > GetVertexCount())
                    return false;

                // Setting a bit twice has no further effect, so a repeated index selects its
                // vertex once. Values are then read per flagged vertex in ascending order, not per
                // list entry, so the stream carries one value set for each distinct flagged
                // vertex.
                GetUintBufferA()[b] |= 0x01;
            }

            for (int i = 0; i < GetVertexCount(); ++i) {
                if ((GetUintBufferA()[i] & 0x01) != 0) {
                    // Angle pairs are stored at 2i, the layout SphericalToCartesian expects, and
                    // are expanded in place to 3i below. Vertices without bit 0x01 become zero
                    // vectors.
                    if (GetOpcode() == 20) {
                        for (int k = 0; k < 2; k++)
                            GetFloatBufferC()[2 * i + k] = state.GetHeader().ReadSingle();
                    } else {
                        for (int k = 0; k < 3; k++)
                            GetFloatBufferC()[3 * i + k] = state.GetHeader().ReadSingle();
                    }
                }
            }

            if (GetOpcode() == 20) {
                var values = GetFloatBufferC();
                if (!SphericalToCartesian(GetUintBufferA(), 0x01, GetVertexCount(), values, ref values))
                    return false;
                SetFloatBufferC(values);
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Both forms first zero FloatBufferC through ReadVectors(null). Opcode 19 then reads two
    /// angles per vertex into the front of the buffer and converts all of them in place; opcode 17
    /// reads three floats per vertex. No vertex list is read, EntryCount becomes VertexCount and
    /// UintBufferA is left as it was.
    /// </summary>
    private bool ReadDenseNormals(IRenderState2 state, PathEntityBase entity)
    {
        int i;
        try {
            if (GetOpcode() != 17 && GetOpcode() != 19)
                return false;
            ReadVectors(null, entity);
            if (GetOpcode() == 19) {
                for (i = 0; i < GetVertexCount() * 2; ++i)
                    GetFloatBufferC()[i] = state.GetHeader().ReadSingle();
                var values = GetFloatBufferC();
                if (!SphericalToCartesian(null, 0x01, GetVertexCount(), values, ref values)) 
                    return false;
                SetFloatBufferC(values); 
            } else {
                for (i = 0; i < GetVertexCount() * 3; ++i)
                    GetFloatBufferC()[i] = state.GetHeader().ReadSingle();
            }
            SetEntryCount(GetVertexCount());
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 2 requires mode 0x01, decoded as triples, or mode 0x07, decoded as angle pairs. A
    /// type byte follows, then a vertex list in vertex-count width that sets bit 0x01, then the
    /// payload. Only EntryCount vectors are decoded, and they are then spread over the flagged
    /// vertices.
    /// </summary>
    private bool ReadQuantizedNormals(IRenderState2 state)
    {
        int i, j, k;
        float[] unpacked;
        try {
            unpacked = null;
            if (GetOpcode() != 2)
                return false;
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            if (GetModeByte() != 0x01 && GetModeByte() != 0x07)
                return false;
            SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
            if (GetVertexCount() < 256)
                SetEntryCount(state.GetHeader().ReadBytes(1)[0]);
            else if (GetVertexCount() < 65536)
                SetEntryCount(state.GetHeader().ReadUInt16());
            else
                SetEntryCount(state.GetHeader().ReadInt32());
            if (GetEntryCount() > GetVertexCount())
                return false;
            for (i = 0; i < GetEntryCount(); ++i)
            {
                int b;
                if (GetVertexCount() < 256)
                    b = state.GetHeader().ReadBytes(1)[0];
                else if (GetVertexCount() < 65536)
                    b = state.GetHeader().ReadUInt16();
                else
                    b = state.GetHeader().ReadInt32();
                if (b > GetVertexCount())
                    return false;
                GetUintBufferA()[b] |= 0x01;
            }
            // From index 650 the payload has a stored length. Mode 0x07 decodes EntryCount angle
            // pairs with FirstTable and converts them in place inside an array sized for all
            // vertices. Mode 0x01 decodes EntryCount triples with SecondTable.
            if (state.GetIndex() >= 650) {
                if (!ReadVertexData(state))
                    return false;
                if (GetModeByte() == 0x07)
                {
                    unpacked = new float[3 * GetVertexCount()];
                    if (!PixelDecoder.UnpackSamples(GetEntryCount(), 2, GetTypeByte(), PixelDecoder.FirstTable, GetEncodedBytes(), ref unpacked))
                        return false;
                    if (!SphericalToCartesian(null, 0x01, GetEntryCount(), unpacked, ref unpacked))
                        return false;
                }
                else if (!PixelDecoder.UnpackSamples(GetEntryCount(), 3, GetTypeByte(), PixelDecoder.SecondTable, GetEncodedBytes(), ref unpacked)) {
                    return false;
                }
                SetFloatBufferC(new float[3 * GetVertexCount()]);
                // The j-th decoded vector goes to the j-th flagged vertex in ascending order. With
                // bits at vertices 2 and 5, unpacked[0..2] lands in slots 6 to 8 and
                // unpacked[3..5] in slots 15 to 17; every other vertex stays zero.
                for (i = 0, j = 0; i < GetVertexCount(); ++i) {
                    if ((GetUintBufferA()[i] & 0x01) != 0) {
                        GetFloatBufferC()[3 * i + 0] = unpacked[3 * j + 0];
                        GetFloatBufferC()[3 * i + 1] = unpacked[3 * j + 1];
                        GetFloatBufferC()[3 * i + 2] = unpacked[3 * j + 2];
                        ++j;
                    }
                }
            } else {
                // Older streams have no angle form. Their triplets are stored only for flagged
                // vertices, each at byte 3i, so ExpandTripletRows can decode all vertices as
                // three-byte rows with SecondTable.
                if (GetModeByte() == 0x07)
                    return false;
                SetBufferSize(GetVertexCount() * 3);
                if (GetEncodedBytes() == null || GetBufferSize() > GetEncodedBytes().Length)
                    SetEncodedBytes(new byte[GetBufferSize()]);
                for (i = 0; i < GetVertexCount(); ++i)
                {
                    if ((GetUintBufferA()[i] & 0x01) != 0)
                    {
                        byte[] triplet = state.GetHeader().ReadBytes(3);
                        for (k = 0; k < 3; ++k)
                            GetEncodedBytes()[3 * i + k] = triplet[k];
                    }
                }
                unpacked = GetFloatBufferC();
                if (!PixelDecoder.ExpandTripletRows(GetVertexCount(), GetEncodedBytes(), ref unpacked, PixelDecoder.SecondTable))
                    return false;
                SetFloatBufferC(unpacked);
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 1 has no vertex list: a mode byte, a type byte and a payload covering every vertex.
    /// From index 650 the payload length is stored. Before that, mode 0x07 is rejected, mode 0x01
    /// uses three bytes per vertex, and any other mode uses VertexCount*TypeByte bits rounded up to
    /// whole bytes. For example, 10 vertices at type 5 take (50+7)/8 = 7 bytes.
    /// </summary>
    private bool ReadCompressedNormals(IRenderState2 state)
    {
        int i, j;
        try {
            if (GetOpcode() != 1)
                return false;
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
            if (state.GetIndex() >= 650) {
                SetBufferSize(state.GetHeader().ReadInt32());
            } else {
                if (GetModeByte() == 0x07)
                    return false;
                if (GetModeByte() == 0x01)
                    SetBufferSize(3 * GetVertexCount());
                else
                    SetBufferSize((GetVertexCount() * GetTypeByte() + 7) / 8);
            }
            SetEncodedBytes(state.GetHeader().ReadBytes(GetBufferSize()));
            // Only modes 0x01 and 0x07 decode. They flag every vertex with bit 0x01 and set
            // EntryCount to VertexCount. Other modes consume the payload into EncodedBytes, decode
            // nothing and set EntryCount to 0.
            if (GetModeByte() == 0x01 || GetModeByte() == 0x07)
            {
                uint[] flags = GetUintBufferA();
                // j is computed once as 0 + VertexCount, so the loop covers every vertex.
                for (i = 0, j = i + GetVertexCount(); i < j; ++i)
                    flags[i] |= 0x01u;
                SetEntryCount(GetVertexCount());
                if (state.GetIndex() >= 650)
                {
                    if (GetModeByte() == 0x07)
                    {
                        // Here the angles decode into their own array and the vectors are written
                        // into a new buffer, so this conversion is not in place.
                        float[] angles = null;
                        if (!PixelDecoder.UnpackSamples(GetVertexCount(), 2, GetTypeByte(), PixelDecoder.FirstTable, GetEncodedBytes(), ref angles))
                            return false;
                        SetFloatBufferC(new float[3 * GetVertexCount()]);
                        var vectors = GetFloatBufferC();
                        if (!SphericalToCartesian(null, 0x01, GetVertexCount(), angles, ref vectors))
                            return false;
                        SetFloatBufferC(vectors);
                    }
                    else {
                        float[] vectors = GetFloatBufferC();
                        if (!PixelDecoder.UnpackSamples(GetVertexCount(), 3, GetTypeByte(), PixelDecoder.SecondTable, GetEncodedBytes(), ref vectors))
                            return false;
                        SetFloatBufferC(vectors);
                    }
                }
                else
                {
                    float[] vectors = GetFloatBufferC();
                    if (!PixelDecoder.ExpandTripletRows(GetVertexCount(), GetEncodedBytes(), ref vectors, PixelDecoder.SecondTable))
                        return false;
                    SetFloatBufferC(vectors);
                }
            }
            else
            {
                SetEntryCount(0);
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Prepares FloatBufferD with precision floats per vertex, for example 200 floats for precision
    /// 2 and 100 vertices. A precision of zero or less falls back to the stored PrecisionByte. A
    /// different positive precision drops the old buffer, while a matching one keeps the existing
    /// array and its values. With coords, every vertex gets bit 0x02, the first
    /// precision*VertexCount values are copied and QuantCount becomes VertexCount.
    /// </summary>
    private bool InitTexCoords(float[] coords, int precision, PathEntityBase entity)
    {
        int i, j;
        try {
            if (precision <= 0)
                precision = GetPrecisionByte();
            else if (GetFloatBufferD() != null && GetPrecisionByte() != precision)
                SetFloatBufferD(null);
            SetPrecisionByte((byte)precision);
            if (GetFloatBufferD() == null)
                SetFloatBufferD(new float[precision * GetVertexCount()]);
            if (coords != null)
            {
                if (GetUintBufferA() == null && !InitFlags(null, entity))
                    return false;
                if (GetUintBufferA() == null)
                    return false;
                for (i = 0; i < GetVertexCount(); ++i)
                    GetUintBufferA()[i] |= 0x02;
                for (j = 0; j < precision * GetVertexCount(); ++j)
                    GetFloatBufferD()[j] = coords[j];
                SetQuantCount(GetVertexCount());
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 27 stores raw floats for a vertex list; opcode 4 stores a packed payload with
    /// per-component parameters. Both set bit 0x02 for listed vertices in vertex-count width and
    /// reject a count above VertexCount.
    /// </summary>
    private bool ReadSparseTexCoords(IRenderState2 state, PathEntityBase entity)
    {
        int i, j;
        float[] unpacked;
        float[] values;
        try {
            unpacked = null;
            if (GetOpcode() != 4 && GetOpcode() != 27)
                return false;
            if (GetOpcode() == 27) {
                SetPrecisionByte(state.GetHeader().ReadBytes(1)[0]);
                if (GetVertexCount() < 256)
                    SetQuantCount(state.GetHeader().ReadBytes(1)[0]);
                else if (GetVertexCount() < 65536)
                    SetQuantCount(state.GetHeader().ReadUInt16());
                else
                    SetQuantCount(state.GetHeader().ReadInt32());
                if (GetQuantCount() > GetVertexCount())
                    return false;


                for (i = 0; i < GetQuantCount(); ++i)
                {
                    int b;
                    if (GetVertexCount() < 256)
                        b = state.GetHeader().ReadBytes(1)[0];
                    else if (GetVertexCount() < 65536)
                        b = state.GetHeader().ReadUInt16();
                    else
                        b = state.GetHeader().ReadInt32();
                    if (b > GetVertexCount())
                        return false;
                    GetUintBufferA()[b] |= 0x02;
                }

                // When the precision matches the existing buffer, InitTexCoords keeps it, so
                // vertices without bit 0x02 keep values from earlier records.
                if (!InitTexCoords(null, GetPrecisionByte(), entity))
                    return false;

                for (i = 0; i < GetVertexCount(); ++i)
                {
                    if ((GetUintBufferA()[i] & 0x02) != 0)
                    {
                        for (j = 0; j < GetPrecisionByte(); ++j)
                            GetFloatBufferD()[GetPrecisionByte() * i + j] = state.GetHeader().ReadSingle();
                    }
                }
            }
            else
            {
                int t;
                if (state.GetIndex() >= 650)
                {
                    SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                    if (GetModeByte() != 0x01)
                        return false;
                    // From index 1175 the precision is stored in the stream; between 650 and 1175
                    // it is 3. Two floats per component follow. They land at the front of
                    // DecodedFloats, which UnpackSamples gets as its table.
                    if (state.GetIndex() >= 1175)
                        SetPrecisionByte(state.GetHeader().ReadBytes(1)[0]);
                    else
                        SetPrecisionByte(3);
                    for (i = 0; i < 2 * GetPrecisionByte(); ++i)
                        GetDecodedFloats()[i] = state.GetHeader().ReadSingle();
                    SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
                    if (GetVertexCount() < 256)
                        SetQuantCount(state.GetHeader().ReadBytes(1)[0]);
                    else if (GetVertexCount() < 65536)
                        SetQuantCount(state.GetHeader().ReadUInt16());
                    else
                        SetQuantCount(state.GetHeader().ReadInt32());
                    if (GetQuantCount() > GetVertexCount())
                        return false;
                    for (i = 0; i < GetQuantCount(); ++i)
                    {
                        int b;
                        if (GetVertexCount() < 256)
                            b = state.GetHeader().ReadBytes(1)[0];
                        else if (GetVertexCount() < 65536)
                            b = state.GetHeader().ReadUInt16();
                        else
                            b = state.GetHeader().ReadInt32();
                        if (b > GetVertexCount())
                            return false;
                        GetUintBufferA()[b] |= 0x02;
                    }
                    if (!ReadVertexData(state))
                        return false;
                    if (!PixelDecoder.UnpackSamples(GetVertexCount(), GetPrecisionByte(), GetTypeByte(), GetDecodedFloats(), GetEncodedBytes(), ref unpacked))
                        return false;
                    // Walks forward past vertices without bit 0x02 and copies the next decoded
                    // tuple into the vertex where the walk stops. With four vertices and bits at 1
                    // and 3, tuple 0 goes to vertex 1 and tuple 1 to vertex 3, inside a newly
                    // zeroed buffer.
                    for (i = 0, t = 0, SetFloatBufferD(new float[GetPrecisionByte() * GetVertexCount()]); i < GetVertexCount(); )
                    {
                        while (i < GetVertexCount() - 1 && (GetUintBufferA()[i] & 0x02) == 0) 
                            ++i;
                        for (int k = 0; k < GetPrecisionByte(); ++k)
                            GetFloatBufferD()[i * GetPrecisionByte() + k] = unpacked[t * GetPrecisionByte() + k];
                        ++i; ++t;
                    }
                }
                else
                {
                    // Streams before 650 fix the precision at 3 and read the type byte before the
                    // six parameter floats, the reverse of the newer order.
                    SetPrecisionByte(3);
                    SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                    if (GetModeByte() != 0x01)
                        return false;
                    SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
                    for (i = 0; i < 2 * GetPrecisionByte(); ++i)
                        GetDecodedFloats()[i] = state.GetHeader().ReadSingle();
                    if (GetVertexCount() < 256)
                        SetQuantCount(state.GetHeader().ReadBytes(1)[0]);
                    else if (GetVertexCount() < 65536)
                        SetQuantCount(state.GetHeader().ReadUInt16());
                    else
                        SetQuantCount(state.GetHeader().ReadInt32());
                    if (GetQuantCount() > GetVertexCount())
                        return false;
                    for (i = 0; i < GetQuantCount(); ++i)
                    {
                        int b;
                        if (GetVertexCount() < 256)
                            b = state.GetHeader().ReadBytes(1)[0];
                        else if (GetVertexCount() < 65536)
                            b = state.GetHeader().ReadUInt16();
                        else
                            b = state.GetHeader().ReadInt32();
                        if (b > GetVertexCount())
                            return false;
                        GetUintBufferA()[b] |= 0x02;
                    }
                    SetBufferSize(GetVertexCount() * GetPrecisionByte());
                    if (GetBufferSize() > GetEncodedBytes().Length)
                        SetEncodedBytes(new byte[GetBufferSize()]);
                    for (i = 0; i < GetVertexCount(); ++i)
                    {
                        if ((GetUintBufferA()[i] & 0x02) != 0)
                        {
                            // Three bytes per flagged vertex go to offset 3i, the row layout
                            // ExpandTripletRows decodes with the parameters in DecodedFloats.
                            for (j = 0; j < 3; ++j)
                                GetEncodedBytes()[GetPrecisionByte() * i + j] = state.GetHeader().ReadBytes(1)[0];
                        }
                    }
                    values = GetFloatBufferD();
                    if (!PixelDecoder.ExpandTripletRows(GetVertexCount(), GetEncodedBytes(), ref values, GetDecodedFloats()))
                        return false;
                    SetFloatBufferD(values);
                }
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Dense values for every vertex. Opcode 28 stores a precision byte and then
    /// precision*VertexCount raw floats. Opcode 3 stores a mode byte that must be 0x01 and a packed
    /// payload, laid out as in ReadSparseTexCoords but without the vertex list. Each successful
    /// form sets QuantCount to VertexCount and sets no flag bits.
    /// </summary>
    private bool ReadTexCoords(IRenderState2 state, PathEntityBase entity)
    {
        int i;
        try {
            if (GetOpcode() != 3 && GetOpcode() != 28)
                return false;
            if (GetOpcode() == 28) {
                SetPrecisionByte(state.GetHeader().ReadBytes(1)[0]);
                if (!InitTexCoords(null, GetPrecisionByte(), entity))
                    return false;
                for (i = 0; i < GetVertexCount() * GetPrecisionByte(); ++i)
                    GetFloatBufferD()[i] = state.GetHeader().ReadSingle();
                SetQuantCount(GetVertexCount());
            } else {
                int i2;
                if (state.GetIndex() >= 650) {
                    SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                    if (GetModeByte() != 0x01)
                        return false;
                    if (state.GetIndex() >= 1175)
                        SetPrecisionByte(state.GetHeader().ReadBytes(1)[0]);
                    else
                        SetPrecisionByte(3);
                    for (i = 0; i < 2 * GetPrecisionByte(); ++i)
                        GetDecodedFloats()[i] = state.GetHeader().ReadSingle();
                    SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
                    if (!ReadVertexData(state))
                        return false;
                    // The current buffer is passed by ref and replaced with whatever UnpackSamples
                    // returns.
                    var values = GetFloatBufferD();
                    if (!PixelDecoder.UnpackSamples(GetVertexCount(), GetPrecisionByte(), GetTypeByte(), GetDecodedFloats(), GetEncodedBytes(), ref values))
                        return false;
                    SetFloatBufferD(values);
                    SetQuantCount(GetVertexCount());
                } else {
                    SetPrecisionByte(3);
                    SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                    if (GetModeByte() != 0x01)
                        return false;
                    SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
                    // Older streams carry six parameter floats, then exactly three bytes per
                    // vertex.
                    for (i2 = 0; i2 < 6; ++i2)
                        GetDecodedFloats()[i2] = state.GetHeader().ReadSingle();
                    SetBufferSize(GetPrecisionByte() * GetVertexCount());
                    if (GetBufferSize() > GetEncodedBytes().Length)
                        SetEncodedBytes(new byte[GetBufferSize()]);
                    SetEncodedBytes(state.GetHeader().ReadBytes(GetBufferSize()));
                    var values = GetFloatBufferD();
                    if (!PixelDecoder.ExpandTripletRows(GetVertexCount(), GetEncodedBytes(), ref values, GetDecodedFloats()))
                        return false;
                    SetFloatBufferD(values);
                    SetQuantCount(GetVertexCount());
                }
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Dense triples for every vertex. Kind 5, 7 or 9 selects FloatBufferE, F or G, flag bit 0x04,
    /// 0x08 or 0x10, and FaceCount, EdgeCount or CornerCount, which is set to VertexCount. From
    /// index 650 a mode byte of 0x01, a type byte and a length-prefixed payload decode through
    /// UnpackSamples with ThirdTable. Older streams hold three bytes per vertex, decoded by
    /// ExpandTripletRows. The kind is checked only after the payload is read.
    /// </summary>
    private bool ReadColors(IRenderState2 state, byte kind)
    {
        int i;
        float[] values;
        try {
            values = null;
            if (state.GetIndex() >= 650) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                if (GetModeByte() != 0x01)
                    return false;
                SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!ReadVertexData(state))
                    return false;
                if (!PixelDecoder.UnpackSamples(GetVertexCount(), 3, GetTypeByte(), PixelDecoder.ThirdTable, GetEncodedBytes(), ref values))
                    return false;
                uint mask;
                switch (kind)
                {
                    case 0x05: mask = 0x04;
                               SetFloatBufferE(values);
                               SetFaceCount(GetVertexCount());
                               break;
                    case 0x07: mask = 0x08;
                               SetFloatBufferF(values);
                               SetEdgeCount(GetVertexCount());
                               break;
                    case 0x09: mask = 0x10;
                               SetFloatBufferG(values);
                               SetCornerCount(GetVertexCount());
                               break;
                    default:   return false;
                }
                for (i = 0; i < GetVertexCount(); ++i) {
                    GetUintBufferA()[i] |= mask;
                }
            } else {
                SetBufferSize(3 * GetVertexCount());
                if (GetBufferSize() > GetEncodedBytes().Length)
                    SetEncodedBytes(new byte[GetBufferSize()]);
                SetEncodedBytes(state.GetHeader().ReadBytes(GetBufferSize()));
                if (!PixelDecoder.ExpandTripletRows(GetVertexCount(), GetEncodedBytes(), ref values, PixelDecoder.ThirdTable))
                    return false;
                uint mask;
                switch (kind)
                {
                    case 0x05: mask = 0x04;
                               SetFloatBufferE(values);
                               SetFaceCount(GetVertexCount());
                               break;
                    case 0x07: mask = 0x08;
                               SetFloatBufferF(values);
                               SetEdgeCount(GetVertexCount());
                               break;
                    case 0x09: mask = 0x10;
                               SetFloatBufferG(values);
                               SetCornerCount(GetVertexCount());
                               break;
                    default:   return false;
                }
                for (i = 0; i < GetVertexCount(); ++i)
                {
                    GetUintBufferA()[i] |= mask;
                }
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sparse form of ReadColors for kinds 6, 8 and 10, which select the same buffers, bits and
    /// count fields as 5, 7 and 9; labels 7 and 9 fall through to default and fail. The count read
    /// from the stream is stored in its count field and read back for the index loop. From index
    /// 650 a new zeroed buffer receives the decoded triples. Older streams keep whatever
    /// ExpandTripletRows returns.
    /// </summary>
    private bool ReadSparseColors(IRenderState2 state, byte kind)
    {
        float[] unpacked;
        int i, j, count;
        uint mask;
        float[] target;
        mask = 0;
        switch (kind)
        {
            case 6:  mask = 0x04; break;
            case 8:  mask = 0x08; break;
            case 10: mask = 0x10; break;
            case 7: case 9:
            default: return false;
        }

        unpacked = null;
        try {
            target = null;
            if (state.GetIndex() >= 650) {
                if (GetModeByte() != 0x01)
                    return false;
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
                if (GetVertexCount() < 256)
                    count = state.GetHeader().ReadBytes(1)[0];
                else if (GetVertexCount() < 65536)
                    count = state.GetHeader().ReadUInt16();
                else
                    count = state.GetHeader().ReadInt32();
                if (count > GetVertexCount())
                    return false;
                switch (kind)
                {
                    case  6: SetFaceCount(count); break;
                    case  8: SetEdgeCount(count); break;
                    case 10: SetCornerCount(count); break;
                    default: return false;
                }
                switch (kind) {
                    case  6: count = GetFaceCount(); break;
                    case  8: count = GetEdgeCount(); break;
                    case 10: count = GetCornerCount(); break;
                }
                for (i = 0; i < count; ++i) {
                    int b;
                    if (GetVertexCount() < 256)
                        b = state.GetHeader().ReadBytes(1)[0];
                    else if (GetVertexCount() < 65536)
                        b = state.GetHeader().ReadUInt16();
                    else
                        b = state.GetHeader().ReadInt32();
                    if (b > GetVertexCount())
                        return false;
                    GetUintBufferA()[b] |= mask;
                }
                if (!ReadVertexData(state))
                    return false;
                if (!PixelDecoder.UnpackSamples(GetVertexCount(), 3, GetTypeByte(), PixelDecoder.ThirdTable, GetEncodedBytes(), ref unpacked))
                    return false;
                switch (kind)
                {
                    case  6: SetFloatBufferE(new float[3 * GetVertexCount()]); target = GetFloatBufferE(); break;
                    case  8: SetFloatBufferF(new float[3 * GetVertexCount()]); target = GetFloatBufferF(); break;
                    case 10: SetFloatBufferG(new float[3 * GetVertexCount()]); target = GetFloatBufferG(); break;
                    default: return false;
                }
                // The same forward walk as the texture reader: each decoded triple goes to the
                // next vertex that carries the mask bit.
                for (i = 0, j = 0; i < GetVertexCount(); )
                {
                    while (i < GetVertexCount() - 1 && (GetUintBufferA()[i] & mask) == 0)
                        ++i;
                    target[i * 3 + 0] = unpacked[j * 3 + 0];
                    target[i * 3 + 1] = unpacked[j * 3 + 1];
                    target[i * 3 + 2] = unpacked[j * 3 + 2];
                    ++i; ++j;
                }
            } else {
                if (GetVertexCount() < 256)
                    count = state.GetHeader().ReadBytes(1)[0];
                else if (GetVertexCount() < 65536)
                    count = state.GetHeader().ReadUInt16();
                else
                    count = state.GetHeader().ReadInt32();
                if (count > GetVertexCount())
                    return false;
                switch (kind)
                {
                    case  6: SetFaceCount(count); break;
                    case  8: SetEdgeCount(count); break;
                    case 10: SetCornerCount(count); break;
                    default: return false;
                }
                switch (kind) {
                    case  6: count = GetFaceCount(); break;
                    case  8: count = GetEdgeCount(); break;
                    case 10: count = GetCornerCount(); break;
                }
                for (i = 0; i < count; ++i)
                {
                    int b;
                    if (GetVertexCount() < 256)
                        b = state.GetHeader().ReadBytes(1)[0];
                    else if (GetVertexCount() < 65536)
                        b = state.GetHeader().ReadUInt16();
                    else
                        b = state.GetHeader().ReadInt32();
                    if (b > GetVertexCount())
                        return false;
                    GetUintBufferA()[b] |= mask;
                }
                SetBufferSize(GetVertexCount() * 3);
                if (GetBufferSize() > GetEncodedBytes().Length)
                    SetEncodedBytes(new byte[GetBufferSize()]);
                for (i = 0; i < GetVertexCount(); ++i) {
                    // Each mask has a single bit, so comparing with the mask is the same as
                    // testing for non-zero.
                    if ((GetUintBufferA()[i] & mask) == mask) {
                        byte[] triplet = state.GetHeader().ReadBytes(3);
                        for (j = 0; j < 3; ++j)
                            GetEncodedBytes()[3 * i + j] = triplet[j];
                    }
                }
                if (!PixelDecoder.ExpandTripletRows(GetVertexCount(), GetEncodedBytes(), ref unpacked, PixelDecoder.ThirdTable))
                    return false;
                switch (kind)
                {
                    case  6: SetFloatBufferE(unpacked); break;
                    case  8: SetFloatBufferF(unpacked); break;
                    case 10: SetFloatBufferG(unpacked); break;
                    default: return false;
                }
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Dense single floats per vertex. Kind 11, 13 or 15 selects FloatBufferJ, L or I, flag 0x20,
    /// 0x40 or 0x80, and HeadCount, MidCount or TailCount. From index 650 a mode byte, six
    /// parameter floats, a type byte and a length-prefixed payload decode with one component. Older
    /// streams store one raw float per vertex into a new array.
    /// </summary>
    private bool ReadScalars(IRenderState2 state, byte kind)
    {
        int i;
        float[] values;
        uint mask;
        try {
            values = null;
            if (state.GetIndex() >= 650) {
                if (GetModeByte() != 0x01)
                    return false;
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                for (i = 0; i < 6; ++i)
                    GetDecodedFloats()[i] = state.GetHeader().ReadSingle();
                SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!ReadVertexData(state))
                    return false;
                if (!PixelDecoder.UnpackSamples(GetVertexCount(), 1, GetTypeByte(), GetDecodedFloats(), GetEncodedBytes(), ref values))
                    return false;
                switch (kind) {
                    case 11: mask = 0x20;
                            SetFloatBufferJ(values);
                            SetHeadCount(GetVertexCount());
                            break;
                    case 13: mask = 0x40;
                            SetFloatBufferL(values);
                            SetMidCount(GetVertexCount());
                            break;
                    case 15: mask = 0x80;
                            SetFloatBufferI(values);
                            SetTailCount(GetVertexCount());
                            break;
                    default: return false;
                }
                for (i = 0; i < GetVertexCount(); ++i)
                    GetUintBufferA()[i] |= mask;
            } else {
                switch (kind) {
                    case 11: SetFloatBufferJ(new float[GetVertexCount()]); break;
                    case 13: SetFloatBufferL(new float[GetVertexCount()]); break;
                    case 15: SetFloatBufferI(new float[GetVertexCount()]); break;
                    default: return false;
                }
                switch (kind) {
                    case 11: mask = 0x20;
                            values = GetFloatBufferJ();
                            SetHeadCount(GetVertexCount());
                            break;
                    case 13: mask = 0x40;
                            values = GetFloatBufferL();
                            SetMidCount(GetVertexCount());
                            break;
                    case 15: mask = 0x80;
                            values = GetFloatBufferI();
                            SetTailCount(GetVertexCount());
                            break;
                    default: return false;
                }
                for (i = 0; i < GetVertexCount(); ++i)
                    values[i] = state.GetHeader().ReadSingle();
                for (i = 0; i < GetVertexCount(); ++i)
                    GetUintBufferA()[i] |= mask;
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sparse form for kinds 12, 14 and 16, with the same buffers, bits and counts as 11, 13 and
    /// 15. Both forms read a count and a vertex list in vertex-count width. From index 650 the
    /// payload's Int32 length is read here directly, and the payload is decoded for VertexCount
    /// entries and spread over flagged vertices. Older streams hold one raw float per flagged
    /// vertex in ascending order.
    /// </summary>
    private bool ReadSparseScalars(IRenderState2 state, byte kind)
    {
        float[] unpacked;
        int i, j, count;
        uint mask;
        float[] target;
        mask = 0;
        switch (kind)
        {
            case 12:  mask = 0x20; break;
            case 14:  mask = 0x40; break;
            case 16:  mask = 0x80; break;
            case 13: case 15:
            default: return false;
        }

        unpacked = null;
        try {
            target = null;
            if (state.GetIndex() >= 650) {
                if (GetModeByte() != 0x01)
                    return false;
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                for (i = 0; i < 6; ++i)
                    GetDecodedFloats()[i] = state.GetHeader().ReadSingle();
                SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
                if (GetVertexCount() < 256)
                    count = state.GetHeader().ReadBytes(1)[0];
                else if (GetVertexCount() < 65536)
                    count = state.GetHeader().ReadUInt16();
                else
                    count = state.GetHeader().ReadInt32();
                if (count > GetVertexCount())
                    return false;
                switch (kind)
                {
                    case 12: SetHeadCount(count); break;
                    case 14: SetMidCount(count); break;
                    case 16: SetTailCount(count); break;
                    default: return false;
                }
                switch (kind) {
                    case 12: count = GetHeadCount(); break;
                    case 14: count = GetMidCount(); break;
                    case 16: count = GetTailCount(); break;
                }
                for (i = 0; i < count; ++i) {
                    int b;
                    if (GetVertexCount() < 256)
                        b = state.GetHeader().ReadBytes(1)[0];
                    else if (GetVertexCount() < 65536)
                        b = state.GetHeader().ReadUInt16();
                    else
                        b = state.GetHeader().ReadInt32();
                    if (b > GetVertexCount())
                        return false;
                    GetUintBufferA()[b] |= mask;
                }
                SetBufferSize(state.GetHeader().ReadInt32());
                if (GetBufferSize() > GetEncodedBytes().Length)
                    SetEncodedBytes(new byte[GetBufferSize()]);
                SetEncodedBytes(state.GetHeader().ReadBytes(GetBufferSize()));
                if (!PixelDecoder.UnpackSamples(GetVertexCount(), 1, GetTypeByte(), GetDecodedFloats(), GetEncodedBytes(), ref unpacked))
                    return false;
                switch (kind)
                {
                    case 12: SetFloatBufferJ(new float[GetVertexCount()]); target = GetFloatBufferJ(); break;
                    case 14: SetFloatBufferL(new float[GetVertexCount()]); target = GetFloatBufferL(); break;
                    case 16: SetFloatBufferI(new float[GetVertexCount()]); target = GetFloatBufferI(); break;
                    default: return false;
                }
                // Each decoded value goes to the next vertex with the mask bit; vertices the walk
                // passes over keep the zero from the new array.
                for (i = 0, j = 0; i < GetVertexCount(); )
                {
                    while (i < GetVertexCount() - 1 && (GetUintBufferA()[i] & mask) == 0)
                        ++i;
                    target[i] = unpacked[j];
                    ++i; ++j;
                }
            } else {
                if (GetVertexCount() < 256)
                    count = state.GetHeader().ReadBytes(1)[0];
                else if (GetVertexCount() < 65536)
                    count = state.GetHeader().ReadUInt16();
                else
                    count = state.GetHeader().ReadInt32();
                if (count > GetVertexCount())
                    return false;
                switch (kind)
                {
                    case 12: SetHeadCount(count); SetFloatBufferJ(new float[GetVertexCount()]); break;
                    case 14: SetMidCount(count); SetFloatBufferL(new float[GetVertexCount()]); break;
                    case 16: SetTailCount(count); SetFloatBufferI(new float[GetVertexCount()]); break;
                    default: return false;
                }
                switch (kind) {
                    case 12: count = GetHeadCount(); break;
                    case 14: count = GetMidCount(); break;
                    case 16: count = GetTailCount(); break;
                }
                for (i = 0; i < count; ++i)
                {
                    int b;
                    if (GetVertexCount() < 256)
                        b = state.GetHeader().ReadBytes(1)[0];
                    else if (GetVertexCount() < 65536)
                        b = state.GetHeader().ReadUInt16();
                    else
                        b = state.GetHeader().ReadInt32();
                    if (b > GetVertexCount())
                        return false;
                    GetUintBufferA()[b] |= mask;
                }
                switch (kind) {
                    case 12: target = GetFloatBufferJ(); break;
                    case 14: target = GetFloatBufferL(); break;
                    case 16: target = GetFloatBufferI(); break;
                    default: return false;
                }
                for (i = 0; i < GetVertexCount(); ++i)
                {
                    if ((GetUintBufferA()[i] & mask) == mask)
                        target[i] = state.GetHeader().ReadSingle();
                }
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Dense per-corner triples for DecodedCount corners go into FloatBufferA with bit 0x01 in
    /// UintBufferB. They are decoded with ThirdTable, either from a length-prefixed packed payload
    /// (from index 650) or from three bytes per corner. The array is then handed to
    /// entity.SetKnots. That call sits after the try, so it runs only when decoding succeeded, and
    /// an exception from it reaches the caller.
    /// </summary>
    private bool ReadCornerNormals(IRenderState2 state, PathEntityBase entity)
    {
        int i;
        float[] values;
        try {
            if (GetOpcode() != 33)
                return false;
            if (state.GetIndex() >= 650) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
                SetBufferSize(state.GetHeader().ReadInt32());
                if (GetBufferSize() > GetEncodedBytes().Length)
                    SetEncodedBytes(new byte[GetBufferSize()]);
                SetEncodedBytes(state.GetHeader().ReadBytes(GetBufferSize()));
                values = GetFloatBufferA();
                if (!PixelDecoder.UnpackSamples(GetDecodedCount(), 3, GetTypeByte(), PixelDecoder.ThirdTable, GetEncodedBytes(), ref values))
                    return false;
                SetFloatBufferA(values);
                SetSideCount(GetDecodedCount());
                for (i = 0; i < GetDecodedCount(); ++i)
                    GetUintBufferB()[i] |= 0x01;
            }
            else
            {
                SetBufferSize(3 * GetDecodedCount());
                if (GetBufferSize() > GetEncodedBytes().Length)
                    SetEncodedBytes(new byte[GetBufferSize()]);
                SetEncodedBytes(state.GetHeader().ReadBytes(GetBufferSize()));
                values = GetFloatBufferA();
                if (!PixelDecoder.ExpandTripletRows(GetDecodedCount(), GetEncodedBytes(), ref values, PixelDecoder.ThirdTable))
                    return false;
                SetFloatBufferA(values);
                SetSideCount(GetDecodedCount());
                for (i = 0; i < GetDecodedCount(); ++i)
                    GetUintBufferB()[i] |= 0x01;
            }
        } catch (Exception) {
            return false;
        }
        entity.SetKnots(GetFloatBufferA());
        return true;
    }

    /// <summary>
    /// Creates UintBufferB with one zeroed entry per corner, dropping earlier bits. Given flags
    /// need at least DecodedCount entries; otherwise Array.Copy throws and false is returned.
    /// </summary>
    private bool InitCornerFlags(uint[] flags)
    {
        try
        {
            SetUintBufferB(new uint[GetDecodedCount()]);
            if (flags != null)
                Array.Copy((Array)flags, (Array)GetUintBufferB(), GetUintBufferB().Length);
        }
        catch (Exception )
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Allocates FloatBufferA only when it is missing, so an existing array is kept. With source,
    /// every corner gets bit 0x01, 3*DecodedCount floats are copied and SideCount becomes
    /// DecodedCount.
    /// </summary>
    private bool InitCornerNormals(float[] source)
    {
        int i;
        try
        {
            if (GetFloatBufferA() == null)
                SetFloatBufferA(new float[3 * GetDecodedCount()]);
            if (source != null)
            {
                if (GetUintBufferB() == null && !InitCornerFlags(null))
                    return false;
                for (i = 0; i < GetDecodedCount(); ++i)
                    GetUintBufferB()[i] |= 0x01;
                Array.Copy((Array)source, (Array)GetFloatBufferA(), 3 * GetDecodedCount());
                SetSideCount(GetDecodedCount());
            }
        }
        catch (Exception )
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 34 carries mode and type bytes, then a count and a corner list in corner-count width
    /// (a byte below 256 corners, UInt16 below 65536, Int32 otherwise), then the payload. An index
    /// outside UintBufferB throws, and the method returns false. From index 650, SideCount triples
    /// are decoded and spread over flagged corners in a new array. Older streams hold three bytes
    /// per flagged corner.
    /// </summary>
    private bool ReadSparseCornerNormals(IRenderState2 state)
    {
        int i, j;
        float[] values;
        try {
            values = null;
            if (GetOpcode() != 34)
                return false;
            if (state.GetIndex() >= 650) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
                if (GetDecodedCount() < 256)
                    SetSideCount(state.GetHeader().ReadBytes(1)[0]);
                else if (GetDecodedCount() < 65536)
                    SetSideCount(state.GetHeader().ReadUInt16());
                else
                    SetSideCount(state.GetHeader().ReadInt32());
                if (GetSideCount() > GetDecodedCount())
                    return false;
                if (GetFloatBufferA() == null && !InitCornerNormals(null))
                    return false;
                for (i = 0; i < GetSideCount(); ++i)
                {
                    int b;
                    if (GetDecodedCount() < 256)
                        b = state.GetHeader().ReadBytes(1)[0];
                    else if (GetDecodedCount() < 65536)
                        b = state.GetHeader().ReadUInt16();
                    else
                        b = state.GetHeader().ReadInt32();
                    GetUintBufferB()[b] |= 0x01;
                }
                SetBufferSize(state.GetHeader().ReadInt32());
                if (GetBufferSize() > GetEncodedBytes().Length)
                    SetEncodedBytes(new byte[GetBufferSize()]);
                SetEncodedBytes(state.GetHeader().ReadBytes(GetBufferSize()));            
                if (!PixelDecoder.UnpackSamples(GetSideCount(), 3, GetTypeByte(), PixelDecoder.ThirdTable, GetEncodedBytes(), ref values))
                    return false;
                for (i = 0, j = 0, SetFloatBufferA(new float[GetDecodedCount() * 3]); i < GetDecodedCount(); )
                {
                    while (i < GetDecodedCount() - 1 && (GetUintBufferB()[i] & 0x01) == 0)
                        ++i;
                    GetFloatBufferA()[i * 3 + 0] = values[j * 3 + 0];
                    GetFloatBufferA()[i * 3 + 1] = values[j * 3 + 1];
                    GetFloatBufferA()[i * 3 + 2] = values[j * 3 + 2];
                    ++i; ++j;
                }
            }
            else
            {
                if (GetDecodedCount() < 256)
                    SetSideCount(state.GetHeader().ReadBytes(1)[0]);
                else if (GetDecodedCount() < 65536)
                    SetSideCount(state.GetHeader().ReadUInt16());
                else
                    SetSideCount(state.GetHeader().ReadInt32());
                if (GetSideCount() > GetDecodedCount())
                    return false;
                if (GetFloatBufferA() == null && !InitCornerNormals(null))
                    return false;
                for (i = 0; i < GetSideCount(); ++i)
                {
                    int b;
                    if (GetDecodedCount() < 256)
                        b = state.GetHeader().ReadBytes(1)[0];
                    else if (GetDecodedCount() < 65536)
                        b = state.GetHeader().ReadUInt16();
                    else
                        b = state.GetHeader().ReadInt32();
                    GetUintBufferB()[b] |= 0x01;
                }
                SetBufferSize(GetDecodedCount() * 3);
                if (GetBufferSize() > GetEncodedBytes().Length)
                    SetEncodedBytes(new byte[GetBufferSize()]);
                for (i = 0; i < GetDecodedCount(); ++i)
                    if ((GetUintBufferB()[i] & 0x01) != 0)
                    {
                        byte[] triplet;
                        triplet = state.GetHeader().ReadBytes(3);
                        for (j = 0; j < 3; ++j)
                            GetEncodedBytes()[3 * i + j] = triplet[j];
                    }
                values = GetFloatBufferA();
                if (!PixelDecoder.ExpandTripletRows(GetDecodedCount(), GetEncodedBytes(), ref values, PixelDecoder.ThirdTable))
                    return false;
                SetFloatBufferA(values);
            }
        } catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Replaces each of the first count values that lies within 1e-5 of its candidate integer
    /// (int)(v + 0.5). So 2.999996 becomes 3 and 2.99 is kept. The cast truncates toward zero, so
    /// for values below -0.5 the candidate is not the nearest integer and those values stay
    /// unchanged.
    /// </summary>
    private bool SnapToIntegers(int count, ref float[] values)
    {
        int i;
        try {
            float delta = 1e-5f;
            i = 0;
            while (count-- != 0)
            {
                float e = (int)(values[i] + 0.5f);
                float dx = values[i] - e;
                if (-delta < dx && dx < delta)
                    values[i] = e;
                ++i;
            }
        }
        catch (Exception ) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 35 holds one value per corner, stored in FloatBufferB with bit 0x02. From index 650 a
    /// mode byte, six parameter floats, a type byte and a length-prefixed payload decode with one
    /// component and are snapped to nearby integers. Older streams hold DecodedCount raw floats,
    /// read with ReadSingles. In both cases NormalCount becomes DecodedCount.
    /// </summary>
    private bool ReadCornerValues(IRenderState2 state)
    {
        float[] values;
        int i;
        try {
            if (GetOpcode() != 35)
                return false;
            if (state.GetIndex() >= 650)
            {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                for (i = 0; i < 6; ++i)
                    GetDecodedFloats()[i] = state.GetHeader().ReadSingle();
                SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
                SetBufferSize(state.GetHeader().ReadInt32());
                if (GetBufferSize() > GetEncodedBytes().Length)
                    SetEncodedBytes(new byte[GetBufferSize()]);
                SetEncodedBytes(state.GetHeader().ReadBytes(GetBufferSize()));
                values = GetFloatBufferB();
                if (!PixelDecoder.UnpackSamples(GetDecodedCount(), 1, GetTypeByte(), GetDecodedFloats(), GetEncodedBytes(), ref values))
                    return false;
                if (!SnapToIntegers(GetDecodedCount(), ref values))
                    return false;
                SetFloatBufferB(values);
                SetNormalCount(GetDecodedCount());
                for (i = 0; i < GetDecodedCount(); ++i)
                    GetUintBufferB()[i] |= 0x02;
            } else {
                int j;
                SetFloatBufferB(state.GetHeader().ReadSingles(GetDecodedCount()));
                SetNormalCount(GetDecodedCount());
                for (j = 0; j < GetDecodedCount(); ++j)
                    GetUintBufferB()[j] |= 0x02;
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Allocates FloatBufferB only when it is missing. With source, it creates UintBufferB if
    /// needed, marks every corner with bit 0x02, copies DecodedCount floats and sets NormalCount.
    /// </summary>
    private bool InitCornerValues(float[] source)
    {
        int i;
        try {
            if (GetFloatBufferB() == null)
                SetFloatBufferB(new float[GetDecodedCount()]);
            if (source != null) {
                if (GetUintBufferB() == null && !InitCornerFlags(null))
                    return false;
                if (GetUintBufferB() == null)
                    return false;
                for (i = 0; i < GetDecodedCount(); ++i)
                    GetUintBufferB()[i] |= 0x02;
                Array.Copy((Array)source, (Array)GetFloatBufferB(), GetDecodedCount());
                SetNormalCount(GetDecodedCount());
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sparse form of opcode 35. A count and a corner list in corner-count width set NormalCount
    /// and bit 0x02. What follows is either a packed payload of NormalCount values, snapped and
    /// spread over flagged corners in a new array, or one raw float per flagged corner in ascending
    /// order.
    /// </summary>
    private bool ReadSparseCornerValues(IRenderState2 state)
    {
        int i, j;
        float[] values = null;

        try
        {
            if (GetOpcode() != 36)
                return false;
            if (state.GetIndex() >= 650)
            {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                for (i = 0; i < 6; ++i)
                    GetDecodedFloats()[i] = state.GetHeader().ReadSingle();
                SetTypeByte(state.GetHeader().ReadBytes(1)[0]);
                if (GetDecodedCount() < 256)
                    SetNormalCount(state.GetHeader().ReadBytes(1)[0]);
                else if (GetDecodedCount() < 65536)
                    SetNormalCount(state.GetHeader().ReadUInt16());
                else
                    SetNormalCount(state.GetHeader().ReadInt32());
                if (GetNormalCount() > GetDecodedCount())
                    return false;
                if (GetFloatBufferB() == null && !InitCornerValues(null))
                    return false;
                for (i = 0; i < GetNormalCount(); ++i)
                {
                    int b;
                    if (GetDecodedCount() < 256)
                        b = state.GetHeader().ReadBytes(1)[0];
                    else if (GetDecodedCount() < 65536)
                        b = state.GetHeader().ReadUInt16();
                    else
                        b = state.GetHeader().ReadInt32();
                    GetUintBufferB()[b] |= 0x02;
                }
                SetBufferSize(state.GetHeader().ReadInt32());
                if (GetBufferSize() > GetEncodedBytes().Length)
                    SetEncodedBytes(new byte[GetBufferSize()]);
                SetEncodedBytes(state.GetHeader().ReadBytes(GetBufferSize()));
                if (!PixelDecoder.UnpackSamples(GetNormalCount(), 1, GetTypeByte(), GetDecodedFloats(), GetEncodedBytes(), ref values))
                    return false;
                SnapToIntegers(GetNormalCount(), ref values);
                for (i = 0, j = 0, SetFloatBufferB(new float[GetDecodedCount()]); i < GetDecodedCount(); )
                {
                    while (i < GetDecodedCount() - 1 && (GetUintBufferB()[i] & 0x02) == 0)
                        ++i;
                    GetFloatBufferB()[i] = values[j];
                    ++i; ++j;
                }
            }
            else
            {
                if (GetDecodedCount() < 256)
                    SetNormalCount(state.GetHeader().ReadBytes(1)[0]);
                else if (GetDecodedCount() < 65536)
                    SetNormalCount(state.GetHeader().ReadUInt16());
                else
                    SetNormalCount(state.GetHeader().ReadInt32());
                if (GetNormalCount() > GetDecodedCount())
                    return false;
                if (GetFloatBufferB() == null && !InitCornerValues(null))
                    return false;
                for (i = 0; i < GetNormalCount(); ++i)
                {
                    int b;
                    if (GetDecodedCount() < 256)
                        b = state.GetHeader().ReadBytes(1)[0];
                    else if (GetDecodedCount() < 65536)
                        b = state.GetHeader().ReadUInt16();
                    else
                        b = state.GetHeader().ReadInt32();
                    GetUintBufferB()[b] |= 0x02;
                }
                for (i = 0; i < GetDecodedCount(); ++i)
                {
                    if ((GetUintBufferB()[i] & 0x02) != 0)
                        GetFloatBufferB()[i] = state.GetHeader().ReadSingle();
                }
            }
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Creates IntBuffer with one int per corner only when it is missing. Given indices need at
    /// least DecodedCount values, or Array.Copy throws and false is returned.
    /// </summary>
    private bool InitCornerIndices(int[] indices)
    {
        try {
            if (GetIntBuffer() == null)
                SetIntBuffer(new int[GetDecodedCount()]);
            if (indices != null)
                Array.Copy((Array)indices, (Array)GetIntBuffer(), GetDecodedCount());
        } catch (Exception ) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 51 decodes one int per corner. Bits 0x03 of the mode byte pick the layout and bits
    /// 0x18 the element width: 0x00 four bytes, 0x08 one byte, 0x10 two bytes. Layouts 1 to 3 start
    /// with a length in that width. The element count is then DecodedCount for layout 0, the length
    /// for layout 1, length+1 for layout 2 and twice the length for layout 3.
    /// </summary>
    private bool ReadCornerIndices(IRenderState2 state)
    {
        int i, j, k;
        int y;

        try
        {
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            if (!InitCornerIndices(null))
                return false;
            if ((GetModeByte() & 0x03) != 0)
            {
                switch (y = (GetModeByte() & 0x18))
                {
                    case 0x08: SetBufferSize(state.GetHeader().ReadBytes(1)[0]); break;
                    case 0x10: SetBufferSize(state.GetHeader().ReadUInt16()); break;
                    case 0:    SetBufferSize(state.GetHeader().ReadInt32()); break;
                    default: return false;
                }
            }
            switch (y = (GetModeByte() & 0x03))
            {
                case 0:  SetBufferSize(GetDecodedCount()); break;
                case 1:  break;
                case 2:  SetBufferSize(1 + GetBufferSize()); break;
                case 3:  SetBufferSize(2 * GetBufferSize()); break;
                default: return false;
            }
            // BufferSize becomes a byte count at four bytes per element, and k is the element
            // count.
            SetBufferSize(GetBufferSize() * 4);
            if (GetBufferSize() > GetEncodedBytes().Length)
                SetEncodedBytes(new byte[GetBufferSize()]);
            k = GetBufferSize() / 4;
            switch (y = (GetModeByte() & 0x18))
            {
                case 0x00:
                    {
                        byte[] raw = state.GetHeader().ReadBytes(4 * k);
                        for (i = 0; i < 4 * k; ++i)
                            GetEncodedBytes()[i] = raw[i];
                    }
                    break;
                // One- and two-byte elements are widened to Int32 through BitConverter in the
                // machine's byte order, so every layout below reads four-byte words.
                case 0x08:
                    {
                        byte[] raw = state.GetHeader().ReadBytes(k);
                        for (i = 0; i < k; ++i)
                            GetEncodedBytes()[i] = raw[i];
                        List<byte> widened = new List<byte>();
                        for (j = 0; j < k; ++j) { widened.AddRange(BitConverter.GetBytes((int)GetEncodedBytes()[j])); }
                        SetEncodedBytes(widened.ToArray());
                    }
                    break;
                case 0x10:
                    {
                        byte[] raw = state.GetHeader().ReadBytes(2 * k);
                        for (i = 0; i < 2 * k; ++i)
                            GetEncodedBytes()[i] = raw[i];
                        List<byte> widened = new List<byte>();
                        for (j = 0; j < k; ++j) { widened.AddRange(BitConverter.GetBytes((int)BitConverter.ToUInt16(GetEncodedBytes(), j * 2))); }
                        SetEncodedBytes(widened.ToArray());
                    }
                    break;
            }
            
            k = GetBufferSize() / 4;
            switch (y = (GetModeByte() & 0x03))
            {
                // Layout 0: the first DecodedCount words are the indices themselves, placed in a
                // new array.
                case 0:
                    {
                        List<int> list = new List<int>();
                        for (i = 0; i < GetDecodedCount(); i++) { list.Add(BitConverter.ToInt32(GetEncodedBytes(), i * 4)); }
                        SetIntBuffer(list.ToArray());
                    }
                    break;
                // Layout 1: word v is the run length for value v, so words {2,0,3} give
                // {0,0,2,2,2}. Runs are written into IntBuffer in order; a total above
                // DecodedCount throws and returns false.
                case 1:
                    {
                        int[] indices = GetIntBuffer();
                        List<int> list = new List<int>();
                        for (i = 0; i < GetEncodedBytes().Length; i += 4) { list.Add(BitConverter.ToInt32(GetEncodedBytes(), i)); }
                        int[] words = list.ToArray();
                        int indexInIndices, indexInBinary;
                        for (j = 0, indexInIndices = 0, indexInBinary = 0; indexInIndices < k; ++indexInIndices)
                            for (int run = words[indexInBinary++]; run-- > 0; ++j)
                                indices[j] = indexInIndices;
                    }
                    break;
                // Layout 2: the first word is an offset and the next k-1 words are run lengths, so
                // offset 10 with runs {1,2} gives {10,11,11}.
                case 2:
                    {
                        int[] indices = GetIntBuffer();
                        List<int> list = new List<int>();
                        for (i = 0; i < GetEncodedBytes().Length; i += 4) { list.Add(BitConverter.ToInt32(GetEncodedBytes(), i)); }
                        int[] words = list.ToArray();
                        int indexInIndices, indexInBinary;
                        indexInBinary = 0;
                        int offset = words[indexInBinary++];
                        for (j = 0, indexInIndices = 0; indexInIndices < k - 1; ++indexInIndices)
                        {
                            for (int run = words[indexInBinary++]; run-- > 0; ++j)
                            {
                                indices[j] = indexInIndices + offset;
                            }
                        }
                    }
                    break;
                // Layout 3: k/2 pairs of value and run length, so {7,2,4,1} gives {7,7,4}.
                case 3:
                    {
                        int pairs = k / 2;
                        int[] indices = GetIntBuffer();
                        List<int> list = new List<int>();
                        for (i = 0; i < GetEncodedBytes().Length; i += 4) { list.Add(BitConverter.ToInt32(GetEncodedBytes(), i)); }
                        int[] words = list.ToArray();
                        int indexInIndices, indexInBinary;
                        for (j = 0, indexInIndices = 0, indexInBinary = 0; indexInIndices < pairs; ++indexInIndices)
                        {
                            int value = words[indexInBinary++];
                            for (int run = words[indexInBinary++]; run-- > 0; ++j)
                                indices[j] = value;
                        }
                    }
                    break;
                default: return false;
            }
        } catch(Exception) {
           return false;
        }

        return true;
    }

    /// <summary>
    /// Allocates ByteBufferA with one byte per vertex when it is missing. With data, every vertex
    /// gets bit 0x100, VertexCount bytes are copied and ChunkSize becomes VertexCount.
    /// </summary>
    private bool InitVertexBytes(byte[] data, PathEntityBase entity)
    {
        int i;
        try {
            if (GetByteBufferA() == null)
                SetByteBufferA(new byte[GetVertexCount()]);
            if (data != null)
            {
                if (GetUintBufferA() == null && !InitFlags(null, entity))
                    return false;
                if (GetUintBufferA() == null)
                    return false;
                for (i = 0; i < GetVertexCount(); ++i)
                    GetUintBufferA()[i] |= 0x100u;
                Array.Copy((Array)data, (Array)GetByteBufferA(), GetVertexCount());
                SetChunkSize(GetVertexCount());
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 21 reads a mode byte and one byte per vertex into ByteBufferA. That branch does not
    /// allocate the buffer, so it succeeds only when ByteBufferA already exists. Opcode 22 reads a
    /// mode byte, an Int32 count, a vertex list in vertex-count width that sets bit 0x100, and then
    /// one byte per flagged vertex. Here the sparse count is an Int32, unlike the width-dependent
    /// counts of the normal readers.
    /// </summary>
    private bool ReadVertexBytes(IRenderState2 state, PathEntityBase entity)
    {
        int i, k, index;
        byte[] raw;
        try {
            if (GetOpcode() == 21) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                SetChunkSize(GetVertexCount());
                raw = state.GetHeader().ReadBytes(GetChunkSize());
                for (k = 0; k < GetChunkSize(); ++k)
                {
                    GetByteBufferA()[k] = raw[k];
                }
                for (i = 0; i < GetVertexCount(); ++i)
                    GetUintBufferA()[i] |= 0x100;
                return true;
            }
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            SetChunkSize(state.GetHeader().ReadInt32());
            for (k = 0; k < GetChunkSize(); ++k) {
                if (GetVertexCount() < 256)
                    index = state.GetHeader().ReadBytes(1)[0];
                else if (GetVertexCount() < 65536)
                    index = state.GetHeader().ReadUInt16();
                else
                    index = state.GetHeader().ReadInt32();

                if (index > GetVertexCount())
                    return false;
                GetUintBufferA()[index] |= 0x100;
            }
            if (!InitVertexBytes(null, entity))
                return false;
            for (k = 0; k < GetVertexCount(); ++k)
            {
                if((GetUintBufferA()[k] & 0x100) != 0x00)
                    GetByteBufferA()[k] = state.GetHeader().ReadBytes(1)[0];
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Allocates PackedBytes with one byte per vertex when it is missing. With labels, every vertex
    /// gets bit 0x400, VertexCount bytes are copied and LastIndex becomes VertexCount.
    /// </summary>
    private bool InitVertexLabels(byte[] labels, PathEntityBase entity)
    {
        int i;
        try {
            if (GetPackedBytes() == null)
                SetPackedBytes(new byte[GetVertexCount()]);
            if (labels != null)
            {
                if (GetUintBufferA() == null && !InitFlags(null, entity))
                    return false;
                if (GetUintBufferA() == null)
                    return false;
                for (i = 0; i < GetVertexCount(); ++i)
                    GetUintBufferA()[i] |= 0x400;
                Array.Copy((Array)labels, (Array)GetPackedBytes(), GetVertexCount());
                SetLastIndex(GetVertexCount());
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    private bool InitByteBlocks()
    {
        try {
            if (GetByteBlocks() == null)
                SetByteBlocks(new byte[GetVertexCount()][]);
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 23 reads a mode byte and one label byte per vertex into PackedBytes. Opcode 24 reads
    /// a mode byte, an Int32 count and a vertex list that sets bit 0x400, then one byte per flagged
    /// vertex. In the sparse form a byte of 0xFF is followed by a length y and then y bytes, which
    /// are kept in ByteBlocks.
    /// </summary>
    private bool ReadVertexLabels(IRenderState2 state, PathEntityBase entity)
    {
        int i, k, y;
        byte[] raw;

        try {
            if (GetOpcode()==23) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!InitVertexLabels(null, entity))
                    return false;
                SetLastIndex(GetVertexCount());
                raw = state.GetHeader().ReadBytes(GetLastIndex());
                for (i = 0; i < GetLastIndex(); ++i)
                {
                    GetPackedBytes()[i] = raw[i];
                }
                for (i = 0; i < GetVertexCount(); ++i)
                    GetUintBufferA()[i] |= 0x400;
            } else {
                for (SetModeByte(state.GetHeader().ReadBytes(1)[0]), SetLastIndex(state.GetHeader().ReadInt32()), i = 0; i < GetLastIndex(); ++i) {
                    if (GetVertexCount() < 256)
                        y = state.GetHeader().ReadBytes(1)[0];
                    else if (GetVertexCount() < 65536)
                        y = state.GetHeader().ReadUInt16();
                    else
                        y = state.GetHeader().ReadInt32();
                    if (y > GetVertexCount())
                        return false;
                    GetUintBufferA()[y] |= 0x400;
                }
                if (!InitVertexLabels(null, entity))
                    return false;
                for (i = 0; i < GetVertexCount(); ++i)
                {
                    if ((GetUintBufferA()[i] & 0x400) != 0)
                    {
                        GetPackedBytes()[i] = state.GetHeader().ReadBytes(1)[0];
                        if (GetPackedBytes()[i] == 0xFF)
                        {
                            if (!InitByteBlocks())
                                return false;
                            y = state.GetHeader().ReadBytes(1)[0];
                            // The block holds the y bytes followed by a zero, so its length is
                            // y+1; with y = 0 it is the single byte 0.
                            GetByteBlocks()[i] = new byte[y+1];
                            GetByteBlocks()[i][y] = 0;
                            GetByteBlocks()[i][0] = (byte)y;
                            raw = state.GetHeader().ReadBytes(y);
                            for (k = 0; k < y; ++k)
                            {
                                GetByteBlocks()[i][k] = raw[k];
                            }
                        }
                    }
                }
            }
        } catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Allocates FloatBufferH with one float per vertex when it is missing. With source, every
    /// vertex gets bit 0x200, VertexCount floats are copied and WeightCount becomes VertexCount.
    /// </summary>
    private bool InitVertexWeights(float[] source, PathEntityBase entity)
    {
        int i;
        try {
            if (GetFloatBufferH() == null)
                SetFloatBufferH(new float[GetVertexCount()]);
            if (source != null)
            {
                if (GetUintBufferA() == null && !InitFlags(null, entity))
                    return false;
                for (i = 0; i < GetVertexCount(); ++i)
                    GetUintBufferA()[i] |= 0x200u;
                Array.Copy((Array)source, (Array)GetFloatBufferH(), GetVertexCount());
                SetWeightCount(GetVertexCount());
            }
        } catch (Exception ) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 25 reads a mode byte and one float per vertex into FloatBufferH. Opcode 26 reads a
    /// mode byte, an Int32 count and a vertex list that sets bit 0x200, then one float per flagged
    /// vertex.
    /// </summary>
    private bool ReadVertexWeights(IRenderState2 state, PathEntityBase entity)
    {
        int i, k;
        try {
            if (GetOpcode() == 25) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!InitVertexWeights(null, entity))
                    return false;
                SetWeightCount(GetVertexCount());
                for (i = 0; i < GetWeightCount(); ++i)
                {
                    GetFloatBufferH()[i] = state.GetHeader().ReadSingle();
                }
                for (i = 0; i < GetVertexCount(); ++i)
                    GetUintBufferA()[i] |= 0x200;
                return true;
            }
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            SetWeightCount(state.GetHeader().ReadInt32());
            for (k = 0; k < GetWeightCount(); ++k) {
                int index;
                if (GetVertexCount() < 256)
                    index = state.GetHeader().ReadBytes(1)[0];
                else if (GetVertexCount() < 65536)
                    index = state.GetHeader().ReadUInt16();
                else
                    index = state.GetHeader().ReadInt32();

                if (index > GetVertexCount())
                    return false;
                GetUintBufferA()[index] |= 0x200;
            }
            if (!InitVertexWeights(null, entity))
                return false;
            for (k = 0; k < GetVertexCount(); ++k) {
                if((GetUintBufferA()[k] & 0x200) != 0x00)
                    GetFloatBufferH()[k] = state.GetHeader().ReadSingle();
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Allocates ByteBufferB with one byte per corner when it is missing. With source, it marks bit
    /// 0x08 in UintBufferB for every corner, copies DecodedCount bytes and sets ListCount.
    /// </summary>
    private bool InitCornerBytesA(byte[] source, PathEntityBase entity)
    {
        int i;
        try {
            if (GetByteBufferB() == null)
                SetByteBufferB(new byte[GetDecodedCount()]);
            if (source != null)
            {
                if (GetUintBufferA() == null && !InitFlags(null, entity))
                    return false;
                for (i = 0; i < GetDecodedCount(); ++i)
                    GetUintBufferB()[i] |= 0x08u;
                Array.Copy((Array)source, (Array)GetByteBufferB(), GetDecodedCount());
                SetListCount(GetDecodedCount());
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcodes 39 and 40 mirror the vertex byte readers for corners. The dense form reads
    /// DecodedCount bytes into ByteBufferB. The sparse form reads an Int32 count and a corner list
    /// in corner-count width that sets bit 0x08, then one byte per flagged corner.
    /// </summary>
    private bool ReadCornerBytesA(IRenderState2 state, PathEntityBase entity)
    {
        int i, k;
        byte[] raw;
        try {
            if (GetOpcode() == 39) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!InitCornerBytesA(null, entity))
                    return false;
                SetListCount(GetDecodedCount());
                raw = state.GetHeader().ReadBytes(GetListCount());
                for (k = 0; k < GetListCount(); ++k)
                {
                    GetByteBufferB()[k] = raw[k];
                }
                for (i = 0; i < GetDecodedCount(); ++i)
                    GetUintBufferB()[i] |= 0x08;
                return true;
            }
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            SetListCount(state.GetHeader().ReadInt32());
            for (k = 0; k < GetListCount(); ++k) {
                int index;
                if (GetDecodedCount() < 256)
                    index = state.GetHeader().ReadBytes(1)[0];
                else if (GetDecodedCount() < 65536)
                    index = state.GetHeader().ReadUInt16();
                else
                    index = state.GetHeader().ReadInt32();

                if (index > GetDecodedCount())
                    return false;
                GetUintBufferB()[index] |= 0x08;
            }
            if (!InitCornerBytesA(null, entity))
                return false;
            for (k = 0; k < GetDecodedCount(); ++k) {
                if ((GetUintBufferB()[k] & 0x08) != 0x00)
                    GetByteBufferB()[k] = state.GetHeader().ReadBytes(1)[0];
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Allocates ByteBufferC with one byte per corner when it is missing. With source, it marks bit
    /// 0x10 in UintBufferB for every corner, copies DecodedCount bytes and sets PayloadSize.
    /// </summary>
    private bool InitCornerBytesB(byte[] source, PathEntityBase entity)
    {
        int i;
        try {
            if (GetByteBufferC() == null)
                SetByteBufferC(new byte[GetDecodedCount()]);
            if (source != null)
            {
                if (GetUintBufferA() == null && !InitFlags(null, entity))
                    return false;
                if (GetUintBufferA() == null)
                    return false;
                for (i = 0; i < GetDecodedCount(); ++i)
                    GetUintBufferB()[i] |= 0x10u;
                Array.Copy((Array)source, (Array)GetByteBufferC(), GetDecodedCount());
                SetPayloadSize(GetDecodedCount());
            }
        } catch (Exception ) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcodes 41 and 42 work like 39 and 40 but fill ByteBufferC, use bit 0x10 and keep their
    /// count in PayloadSize.
    /// </summary>
    private bool ReadCornerBytesB(IRenderState2 state, PathEntityBase entity)
    {
        int i, k;
        byte[] raw;
        try {
            if (GetOpcode() == 41) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!InitCornerBytesB(null, entity))
                    return false;
                SetPayloadSize(GetDecodedCount());
                raw = state.GetHeader().ReadBytes(GetPayloadSize());
                for (k = 0; k < GetPayloadSize(); ++k)
                {
                    GetByteBufferC()[k] = raw[k];
                }
                for (i = 0; i < GetDecodedCount(); ++i)
                    GetUintBufferB()[i] |= 0x10;
                return true;
            }
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            SetPayloadSize(state.GetHeader().ReadInt32());
            for (k = 0; k < GetPayloadSize(); ++k) {
                int index;
                if (GetDecodedCount() < 256)
                    index = state.GetHeader().ReadBytes(1)[0];
                else if (GetDecodedCount() < 65536)
                    index = state.GetHeader().ReadUInt16();
                else
                    index = state.GetHeader().ReadInt32();

                if (index > GetDecodedCount())
                    return false;
                GetUintBufferB()[index] |= 0x10;
            }
            if (!InitCornerBytesB(null, entity))
                return false;
            for (k = 0; k < GetDecodedCount(); ++k) {
                if ((GetUintBufferB()[k] & 0x10) != 0x00)
                    GetByteBufferC()[k] = state.GetHeader().ReadBytes(1)[0];
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Allocates FloatBufferK with three floats per corner when it is missing. With source, it
    /// marks bit 0x04 on every corner, copies 3*DecodedCount floats and sets PairCount.
    /// </summary>
    private bool InitCornerDirections(float[] source)
    {
        int i;
        try {
            if (GetFloatBufferK() == null)
                SetFloatBufferK(new float[3 * GetDecodedCount()]);
            if (source != null) {
                if (GetUintBufferB() == null && !InitCornerFlags(null))
                    return false;
                if (GetUintBufferB() == null)
                    return false;
                for (i = 0; i < GetDecodedCount(); ++i)
                    GetUintBufferB()[i] |= 0x04u;
                Array.Copy((Array)source, (Array)GetFloatBufferK(), 3 * GetDecodedCount());
                SetPairCount(GetDecodedCount());
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 37 reads two angles per corner into the front of FloatBufferK and converts every pair
    /// in place to three floats. Opcode 38 reads an Int32 count and a corner list that sets bit
    /// 0x04, then two angles per flagged corner at slot 2k. It converts using the flags, so corners
    /// without the bit become zero vectors.
    /// </summary>
    private bool ReadCornerDirections(IRenderState2 state)
    {
        int i, k;
        float[] values;
        try {
            if (GetOpcode() == 37) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!InitCornerDirections(null))
                    return false;
                SetPairCount(GetDecodedCount());
                for (k = 0; k < 2 * GetPairCount(); ++k)
                {
                    GetFloatBufferK()[k] = state.GetHeader().ReadSingle();
                }
                values = GetFloatBufferK();
                if (!SphericalToCartesian(null, 0x04, GetDecodedCount(), values, ref values))
                    return false;
                SetFloatBufferK(values);
                for (i = 0; i < GetDecodedCount(); ++i)
                    GetUintBufferB()[i] |= 0x04;
                return true;
            }
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            SetPairCount(state.GetHeader().ReadInt32());
            for (k = 0; k < GetPairCount(); ++k) {
                int index;
                if (GetDecodedCount() < 256)
                    index = state.GetHeader().ReadBytes(1)[0];
                else if (GetDecodedCount() < 65536)
                    index = state.GetHeader().ReadUInt16();
                else
                    index = state.GetHeader().ReadInt32();

                if (index > GetDecodedCount())
                    return false;
                GetUintBufferB()[index] |= 0x04;
            }
            if (!InitCornerDirections(null))
                return false;
            for (k = 0; k < GetDecodedCount(); ++k) {
                if((GetUintBufferB()[k] & 0x04) != 0x00) {
                    for (i = 0; i < 2; ++i)
                        GetFloatBufferK()[2 * k + i] = state.GetHeader().ReadSingle();
                }
            }
            
            values = GetFloatBufferK();
            if (!SphericalToCartesian(GetUintBufferB(), 0x04, GetDecodedCount(), values, ref values))
                return false;
            SetFloatBufferK(values);
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clears FlagBuffer, calls LoadIndexBuffer while AttributeCount is still -1, and requires a
    /// non-null IndexBuffer before creating AttributeCount zeroed flags. Given flags need at least
    /// AttributeCount entries. When IsEnabled returns false the method fails but leaves the new
    /// FlagBuffer in place.
    /// </summary>
    private bool InitAttributeFlags(uint[] flags, PathEntityBase entity)
    {
        try {
            SetFlagBuffer(null);
            if (GetAttributeCount() == -1)
                if (!LoadIndexBuffer(entity))
                    return false;
            if (GetIndexBuffer() == null)
                return false;
            SetFlagBuffer(new uint[GetAttributeCount()]);
            if (flags != null)
                Array.Copy((Array)flags, (Array)GetFlagBuffer(), GetAttributeCount());
            if (!IsEnabled())
                return false;
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Ensures FlagBuffer exists, then allocates Positions with three floats per attribute when it
    /// is missing. With source, it marks every attribute with 0x001, copies 3*AttributeCount floats
    /// and sets SectionCount.
    /// </summary>
    private bool InitAttributePositions(float[] source, PathEntityBase entity)
    {
        try {
            if (GetFlagBuffer() == null && !InitAttributeFlags(null, entity))
                return false;
            if (GetFlagBuffer() == null)
                return false;
            if (GetPositions() == null)
                SetPositions(new float[3 * GetAttributeCount()]);
            if (GetPositions() == null)
                return false;
            if (source != null) {
                int i;
                for (i = 0; i < GetAttributeCount(); ++i)
                    GetFlagBuffer()[i] |= 0x001;
                Array.Copy((Array)source, (Array)GetPositions(), 3 * GetAttributeCount());
                SetSectionCount(GetAttributeCount());
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same pattern for Tangents, with one float per attribute, bit 0x002 and OffsetCount.
    /// </summary>
    private bool InitAttributeTangents(float[] source, PathEntityBase entity)
    {
        try {
            if (GetFlagBuffer() == null && !InitAttributeFlags(null, entity))
                return false;
            if (GetFlagBuffer() == null)
                return false;
            if (GetTangents() == null)
                SetTangents(new float[GetAttributeCount()]);
            if (GetTangents() == null)
                return false;
            if (source != null) {
                int i;
                for (i = 0; i < GetAttributeCount(); ++i)
                    GetFlagBuffer()[i] |= 0x002;
                Array.Copy((Array)source, (Array)GetTangents(), GetAttributeCount());
                SetOffsetCount(GetAttributeCount());
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same pattern for Normals, with three floats per attribute, bit 0x004 and ValueCount.
    /// </summary>
    private bool InitAttributeNormals(float[] source, PathEntityBase entity)
    {
        try {
            if (GetFlagBuffer() == null && !InitAttributeFlags(null, entity))
                return false;
            if (GetFlagBuffer() == null)
                return false;
            if (GetNormals() == null)
                SetNormals(new float[3 * GetAttributeCount()]);
            if (GetNormals() == null)
                return false;
            if (source != null) {
                int i;
                for (i = 0; i < GetAttributeCount(); ++i)
                    GetFlagBuffer()[i] |= 0x004;
                Array.Copy((Array)source, (Array)GetNormals(), 3 * GetAttributeCount());
                SetValueCount(GetAttributeCount());
            }
        } catch (Exception ) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same pattern for PositionBytes, with one byte per attribute, bit 0x008 and SymbolCount.
    /// </summary>
    private bool InitAttributePositionBytes(byte[] data, PathEntityBase entity)
    {
        try {
            if (GetFlagBuffer() == null && !InitAttributeFlags(null, entity))
                return false;
            if (GetFlagBuffer() == null)
                return false;
            if (GetPositionBytes() == null)
                SetPositionBytes(new byte[GetAttributeCount()]);
            if (GetPositionBytes() == null)
                return false;
            if (data != null) {
                int i;
                for (i = 0; i < GetAttributeCount(); ++i)
                    GetFlagBuffer()[i] |= 0x008;
                Array.Copy((Array)data, (Array)GetPositionBytes(), GetAttributeCount());
                SetSymbolCount(GetAttributeCount());
            }
        } catch (Exception ) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same pattern for UvBytes, with one byte per attribute, bit 0x010 and SeedValue.
    /// </summary>
    private bool InitAttributeUvBytes(byte[] data, PathEntityBase entity)
    {
        try {
            if (GetFlagBuffer() == null && !InitAttributeFlags(null, entity))
                return false;
            if (GetFlagBuffer() == null)
                return false;
            if (GetUvBytes() == null)
                SetUvBytes(new byte[GetAttributeCount()]);
            if (GetUvBytes() == null)
                return false;
            if (data != null) {
                int i;
                for (i = 0; i < GetAttributeCount(); ++i)
                    GetFlagBuffer()[i] |= 0x010;
                Array.Copy((Array)data, (Array)GetUvBytes(), GetAttributeCount());
                SetSeedValue(GetAttributeCount());
            }
        } catch (Exception ) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Ensures FlagBuffer exists and creates ExtraBlocks with one null entry per attribute, keeping
    /// an existing array.
    /// </summary>
    private bool InitAttributeExtraBlocks(PathEntityBase entity)
    {
        try {
            if (GetFlagBuffer() == null)
                if (!InitAttributeFlags(null, entity))
                    return false;
            if (GetFlagBuffer() == null)
                return false;
            if (GetExtraBlocks() == null)
                SetExtraBlocks(new byte[GetAttributeCount()][]);
            if (GetExtraBlocks() == null)
                return false;
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same pattern for UvCoords, with one float per attribute, bit 0x020 and BitWidth.
    /// </summary>
    private bool InitAttributeUvCoords(float[] source, PathEntityBase entity)
    {
        try {
            if (GetFlagBuffer() == null && !InitAttributeFlags(null, entity))
                return false;
            if (GetFlagBuffer() == null)
                return false;
            if (GetUvCoords() == null)
                SetUvCoords(new float[GetAttributeCount()]);
            if (GetUvCoords() == null)
                return false;
            if (source != null) {
                int i;
                for (i = 0; i < GetAttributeCount(); ++i)
                    GetFlagBuffer()[i] |= 0x020;
                Array.Copy((Array)source, (Array)GetUvCoords(), GetAttributeCount());
                SetBitWidth(GetAttributeCount());
            }
        } catch (Exception ) {
            return false;
        }
        return true;

    }

    /// <summary>
    /// Opcode 77 replaces PositionBytes with the AttributeCount bytes read and marks every
    /// attribute with 0x008. Opcode 78 reads an Int32 count, an attribute list in attribute-count
    /// width (a byte below 256 attributes, UInt16 below 65536, Int32 otherwise) and one byte per
    /// flagged attribute.
    /// </summary>
    private bool ReadAttributePositionBytes(IRenderState2 state, PathEntityBase entity)
    {
        int i, k;
        try {
            if (GetOpcode() == 77) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!InitAttributePositionBytes(null, entity))
                    return false;
                SetSymbolCount(GetAttributeCount());
                SetPositionBytes(state.GetHeader().ReadBytes(GetSymbolCount()));
                for (i = 0; i < GetAttributeCount(); ++i)
                    GetFlagBuffer()[i] |= 0x008;
                return true;
            }
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            SetSymbolCount(state.GetHeader().ReadInt32());
            for (k = 0; k < GetSymbolCount(); ++k) {
                int index;
                if (GetAttributeCount() < 256)
                    index = state.GetHeader().ReadBytes(1)[0];
                else if (GetAttributeCount() < 65536)
                    index = state.GetHeader().ReadUInt16();
                else
                    index = state.GetHeader().ReadInt32();

                if (index > GetAttributeCount())
                    return false;
                GetFlagBuffer()[index] |= 0x008;
            }
            if (!InitAttributePositionBytes(null, entity))
                return false;
            for (i = 0; i < GetAttributeCount(); ++i) {
                if ((GetFlagBuffer()[i] & 0x008) != 0)
                    GetPositionBytes()[i] = state.GetHeader().ReadBytes(1)[0];
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcodes 79 and 80 follow the vertex label layout for attributes, with bit 0x010 and
    /// SeedValue as the count. In the sparse form a byte of 0xFF is followed by a length and that
    /// many bytes, which are kept in ExtraBlocks.
    /// </summary>
    private bool ReadAttributeUvBytes(IRenderState2 state, PathEntityBase entity)
    {
        int i, y, k;
        byte[] raw;

        try {
            if (GetOpcode() == 79) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!InitAttributeUvBytes(null, entity))
                    return false;
                SetSeedValue(GetAttributeCount());
                raw = state.GetHeader().ReadBytes(GetSeedValue());
                for (k = 0; k < GetSeedValue(); ++k)
                {
                    GetUvBytes()[k] = raw[k];
                }
                for (i = 0; i < GetAttributeCount(); ++i)
                    GetFlagBuffer()[i] |= 0x010;
            } else {
                for (SetModeByte(state.GetHeader().ReadBytes(1)[0]), SetSeedValue(state.GetHeader().ReadInt32()), i = 0; i < GetSeedValue(); ++i) {
                    if (GetAttributeCount() < 256)
                        y = state.GetHeader().ReadBytes(1)[0];
                    else if (GetAttributeCount() < 65536)
                        y = state.GetHeader().ReadUInt16();
                    else
                        y = state.GetHeader().ReadInt32();
                    if (y > GetAttributeCount())
                        return false;
                    GetFlagBuffer()[y] |= 0x010;
                }
                if (!InitAttributeUvBytes(null, entity))
                    return false;
                for (i = 0; i < GetAttributeCount(); ++i)
                {
                    if ((GetFlagBuffer()[i] & 0x010) != 0)
                    {
                        GetUvBytes()[i] = state.GetHeader().ReadBytes(1)[0];
                        if (GetUvBytes()[i] == 0xFF)
                        {
                            if (!InitAttributeExtraBlocks(entity))
                                return false;
                            y = state.GetHeader().ReadBytes(1)[0];
                            // As with vertex labels, the block holds the y bytes followed by a
                            // zero, for a length of y+1.
                            GetExtraBlocks()[i] = new byte[y+1];
                            GetExtraBlocks()[i][y] = 0;
                            GetExtraBlocks()[i][0] = (byte)y;
                            raw = state.GetHeader().ReadBytes(y);
                            for (k = 0; k < y; ++k)
                            {
                                GetExtraBlocks()[i][k] = raw[k];
                            }
                        }
                    }
                }
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 71 reads three floats per attribute into Positions and marks every attribute with
    /// 0x001. Opcode 72 reads an Int32 count and an attribute list that sets 0x001, then three
    /// floats per flagged attribute at slot 3k.
    /// </summary>
    private bool ReadAttributePositions(IRenderState2 state, PathEntityBase entity)
    {
        int i, k;
        try {
            if (GetOpcode() == 71) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!InitAttributePositions(null, entity))
                    return false;
                SetSectionCount(GetAttributeCount());
                for (k = 0; k < 3 * GetSectionCount(); ++k)
                {
                    GetPositions()[k] = state.GetHeader().ReadSingle();
                }
                for (i = 0; i < GetAttributeCount(); ++i)
                    GetFlagBuffer()[i] |= 0x001;
                return true;
            }
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            SetSectionCount(state.GetHeader().ReadInt32());
            for (k = 0; k < GetSectionCount(); ++k) {
                int index;
                if (GetAttributeCount() < 256)
                    index = state.GetHeader().ReadBytes(1)[0];
                else if (GetAttributeCount() < 65536)
                    index = state.GetHeader().ReadUInt16();
                else
                    index = state.GetHeader().ReadInt32();

                if (index > GetAttributeCount())
                    return false;
                GetFlagBuffer()[index] |= 0x001;
            }
            if (!InitAttributePositions(null, entity))
                return false;
            for (k = 0; k < GetAttributeCount(); ++k) {
                if ((GetFlagBuffer()[k] & 0x001) != 0x0) {
                    for (i = 0; i < 3; ++i)
                        GetPositions()[3 * k + i] = state.GetHeader().ReadSingle();
                }
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 73 reads one float per attribute into Tangents and marks every attribute with 0x002.
    /// Opcode 74 reads an Int32 count and an attribute list that sets 0x002, then one float per
    /// flagged attribute.
    /// </summary>
    private bool ReadAttributeTangents(IRenderState2 state, PathEntityBase entity)
    {
        int i, k;
        try {
            if (GetOpcode() == 73) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!InitAttributeTangents(null, entity))
                    return false;
                SetOffsetCount(GetAttributeCount());
                for (k = 0; k < GetOffsetCount(); ++k)
                {
                    GetTangents()[k] = state.GetHeader().ReadSingle();
                }
                for (i = 0; i < GetAttributeCount(); ++i)
                    GetFlagBuffer()[i] |= 0x002;
                return true;
            }
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            SetOffsetCount(state.GetHeader().ReadInt32());
            for (k = 0; k < GetOffsetCount(); ++k) {
                int index;
                if (GetAttributeCount() < 256)
                    index = state.GetHeader().ReadBytes(1)[0];
                else if (GetAttributeCount() < 65536)
                    index = state.GetHeader().ReadUInt16();
                else
                    index = state.GetHeader().ReadInt32();

                if (index > GetAttributeCount())
                    return false;
                GetFlagBuffer()[index] |= 0x002;
            }
            if (!InitAttributeTangents(null, entity))
                return false;
            for (k = 0; k < GetAttributeCount(); ++k) {
                if ((GetFlagBuffer()[k] & 0x002) != 0x0) {
                    GetTangents()[k] = state.GetHeader().ReadSingle();
                }
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 81 reads one float per attribute into UvCoords and marks every attribute with 0x020.
    /// Opcode 82 reads an Int32 count and an attribute list that sets 0x020, then one float per
    /// flagged attribute.
    /// </summary>
    private bool ReadAttributeUvCoords(IRenderState2 state, PathEntityBase entity)
    {
        int i, k;
        try {
            if (GetOpcode() == 81) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!InitAttributeUvCoords(null, entity))
                    return false;
                SetBitWidth(GetAttributeCount());
                for (k = 0; k < GetAttributeCount(); ++k)
                {
                    GetUvCoords()[k] = state.GetHeader().ReadSingle();
                }
                for (i = 0; i < GetAttributeCount(); ++i)
                    GetFlagBuffer()[i] |= 0x020;
                return true;
            }
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            SetBitWidth(state.GetHeader().ReadInt32());
            for (k = 0; k < GetBitWidth(); ++k) {
                int index;
                if (GetAttributeCount() < 256)
                    index = state.GetHeader().ReadBytes(1)[0];
                else if (GetAttributeCount() < 65536)
                    index = state.GetHeader().ReadUInt16();
                else
                    index = state.GetHeader().ReadInt32();

                if (index > GetAttributeCount())
                    return false;
                GetFlagBuffer()[index] |= 0x020;
            }
            if (!InitAttributeUvCoords(null, entity))
                return false;
            for (k = 0; k < GetAttributeCount(); ++k) {
                if ((GetFlagBuffer()[k] & 0x020) != 0x0) {
                    GetUvCoords()[k] = state.GetHeader().ReadSingle();
                }
            }
        } catch (Exception) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opcode 75 reads two angles per attribute and converts all of them in place to three-float
    /// vectors in Normals. Opcode 76 reads an Int32 count and an attribute list that sets bit
    /// 0x004, then floats for the flagged attributes.
    /// </summary>
    private bool ReadAttributeNormals(IRenderState2 state, PathEntityBase entity)
    {
        int i, k;
        float[] values;
        try {
            if (GetOpcode() == 75) {
                SetModeByte(state.GetHeader().ReadBytes(1)[0]);
                if (!InitAttributeNormals(null, entity))
                    return false;
                SetValueCount(GetAttributeCount());
                for (k = 0; k < 2 * GetValueCount(); ++k)
                {
                    GetNormals()[k] = state.GetHeader().ReadSingle();
                }
                values = GetNormals();
                if (!SphericalToCartesian(null, 0x04, GetAttributeCount(), values, ref values))
                    return false;
                SetNormals(values);
                for (i = 0; i < GetAttributeCount(); ++i)
                    GetFlagBuffer()[i] |= 0x20;
                return true;
            }
            SetModeByte(state.GetHeader().ReadBytes(1)[0]);
            SetValueCount(state.GetHeader().ReadInt32());
            for (k = 0; k < GetValueCount(); ++k) {
                int index;
                if (GetAttributeCount() < 256)
                    index = state.GetHeader().ReadBytes(1)[0];
                else if (GetAttributeCount() < 65536)
                    index = state.GetHeader().ReadUInt16();
                else
                    index = state.GetHeader().ReadInt32();

                if (index > GetAttributeCount())
                    return false;
                GetFlagBuffer()[index] |= 0x004;
            }
            if (!InitAttributeNormals(null, entity))
                return false;
            for (k = 0; k < GetAttributeCount(); ++k) {
                if((GetFlagBuffer()[k] & 0x004) != 0x00) {
                    GetNormals()[k] = state.GetHeader().ReadSingle();
                }
            }
            // The conversion uses FlagBuffer with mask 0x004, so attributes without that bit
            // become zero vectors.
            values = GetNormals();
            if (!SphericalToCartesian(GetFlagBuffer(), 0x04, GetAttributeCount(), values, ref values))
                return false;
            SetNormals(values);
        } catch (Exception) {
            return false;
        }
        return true;
    }
}
