/*
 * Decodes per-vertex attribute data for a mesh in three steps. ReadBlockHeader allocates each
 * selected accessor and runs one PlaneCodec over all their components, writing integer accessors
 * directly and float accessors into UINT32 staging accessors. ValidateBlock then reads each float
 * accessor's minimums, range and bit count, plus one offset per component of every signed
 * accessor. IsComplete adds those offsets to the signed data and turns staged integers back into
 * floats. The staging and quantizer lists are paired by position, so all three methods must walk
 * the accessors in the same order.
 */
using System;
using System.Collections.Generic;

internal sealed class FloatBlockDecoder : U3dBlockDecoder
{
    /// <summary>
    /// Filled by ValidateBlock; entry n describes the staging accessor at position n in
    /// quantizedAccessors.
    /// </summary>
    private List<VertexQuantizer> quantizers = new List<VertexQuantizer>();

    /// <summary>
    /// One slot per component of each signed accessor, pushed as zeros by ReadBlockHeader and
    /// overwritten by ValidateBlock.
    /// </summary>
    private IntStack offsets = new IntStack();

    private List<DataAccessor> quantizedAccessors = new List<DataAccessor>();

    public FloatBlockDecoder()
    {
    }

    protected override bool ReadBlockHeader(ByteReader reader)
    {
        // Running component position in the combined plane set: a UINT16 accessor with 3
        // components followed by a FLOAT32 one with 2 gives buffers at 0 and 3 and a codec over 5
        // components.
        int offset = 0;
        // Below a base offset of 23 nothing is decoded and the header still counts as read, while
        // ValidateBlock returns false for the same case.
        if (reader.GetBaseOffset() < 23)
        {
            return true;
        }
        byte codecType = 0;
        if (!reader.Read(out codecType))
        {
            return false;
        }
        int vertexCount = this.GetContext().GetMesh().GetVertexCount();
        int count = this.GetIndexCount();
        BufferInfo[] buffers = new BufferInfo[count];
        for (int i = 0; i < this.GetIndexCount(); i++)
        {
            int index = this.GetIndex(i);
            DataAccessor accessor = this.GetContext().GetMesh().GetAccessor(index);
            accessor.Allocate(vertexCount);
            accessor.SetIndexMapEnabled(true);
            DataAccessor target = null;
            if ((accessor.Owner() == ArrayElementType.UINT32) || (accessor.Owner() == ArrayElementType.UINT16) || (accessor.Owner() == ArrayElementType.UINT8))
            {
                target = accessor;
            }
            else if ((accessor.Owner() == ArrayElementType.Int32) || (accessor.Owner() == ArrayElementType.Int16) || (accessor.Owner() == ArrayElementType.Int8))
            {
                for (int j = 0; j < accessor.Index(); j++)
                {
                    this.offsets.Push(0);
                }
                target = accessor;
            }
            else if (accessor.Owner() == ArrayElementType.FLOAT32)
            {
                // Floats are decoded as unsigned integers into a staging accessor with the same
                // shape and component count, whose stride is the component count times the UINT32
                // element size.
                DataAccessor quantized = new DataAccessor(accessor.Shape(), ArrayElementType.UINT32, accessor.Index(), false, accessor.Index() * NumericHelpers.GetElementSize(ArrayElementType.UINT32), 0, (ByteBuffer9)null);
                quantized.SetIndexMapEnabled(true);
                quantized.Allocate(vertexCount);
                this.quantizedAccessors.Add(quantized);
                target = quantized;
            }
            else
            {
                return false;
            }
            ArrayElementType elementType = target.Owner();
            // Math.Max turns a negative element size into 0.
            int elementSize = Math.Max(0, NumericHelpers.GetElementSize(elementType));
            int componentCount = target.Index();
            buffers[i] = new BufferInfo(target, offset, elementType, elementSize, componentCount);
            offset += componentCount;
        }
        FrameBufferWriter writer = new FrameBufferWriter(buffers);
        PlaneCodec codec = new PlaneCodec(codecType, offset);
        if (!codec.TryDecode(reader, writer))
        {
            return false;
        }
        return true;
    }

    protected override bool ValidateBlock(ByteReader reader)
    {
        if (reader.GetBaseOffset() >= 23)
        {
            for (int i = 0; i < this.GetIndexCount(); i++)
            {
                int index = this.GetIndex(i);
                DataAccessor accessor = this.GetContext().GetMesh().GetAccessor(index);
                if (accessor.Owner() == ArrayElementType.FLOAT32)
                {
                    int componentCount = accessor.Index();
                    float[] minimums = new float[componentCount];
                    // One minimum per component, read before the range and the bit count.
                    if (!reader.Read(minimums))
                    {
                        return false;
                    }
                    float range;
                    if (!reader.Read(out range))
                    {
                        return false;
                    }
                    byte bitCount;
                    // A missing byte or a bit count above 31 rejects the block.
                    if (!reader.Read(out bitCount) || bitCount > 31)
                    {
                        return false;
                    }
                    VertexQuantizer quantizer = new VertexQuantizer();
                    quantizer.Assign(bitCount, minimums, componentCount, range);
                    // The current quantizer count is the position of the matching staging
                    // accessor, since both lists grow once per float accessor in the same order.
                    int quantizerIndex = this.quantizers.Count;
                    if (!quantizer.Populate(this.quantizedAccessors[quantizerIndex]))
                    {
                        return false;
                    }
                    this.quantizers.Add(quantizer);
                }
            }
            for (int k = 0; k < this.offsets.GetCount(); k++)
            {
                uint value;
                // Each offset arrives as a compressed unsigned integer and is stored as int, so
                // values above int.MaxValue become negative.
                if (!U3dIntegerDecoder.ReadCompressedUInt(out value, reader))
                {
                    return false;
                }
                this.offsets[k] = (int)value;
            }
            return true;
        }
        return false;
    }

    private bool AddOffsets16(DataAccessor accessor, int offset)
    {
        ushort[] source = new ushort[accessor.Index()];
        ushort[] result = new ushort[accessor.Index()];
        for (int i = 0; i < accessor.GetCount(); i++)
        {
            accessor.ReadElements(i, source);
            for (int j = 0; j < accessor.Index(); j++)
            {
                // Addition wraps in 16 bits: 65535 plus an offset of 2 stores 1.
                result[j] = (ushort)(source[j] + this.offsets[offset + j]);
            }
            accessor.WriteUInt16Elements(i, result);
        }
        return true;
    }

    private bool AddOffsets8(DataAccessor accessor, int offset)
    {
        byte[] source = new byte[accessor.Index()];
        byte[] result = new byte[accessor.Index()];
        for (int i = 0; i < accessor.GetCount(); i++)
        {
            accessor.WriteElementBytes(i, source);
            for (int j = 0; j < accessor.Index(); j++)
            {
                // The byte cast keeps the low 8 bits, so 250 plus 10 stores 4.
                result[j] = (byte)(source[j] + this.offsets[offset + j]);
            }
            accessor.WriteElement(i, result, 0);
        }
        return true;
    }

    private bool AddOffsets32(DataAccessor accessor, int offset)
    {
        uint[] source = new uint[accessor.Index()];
        uint[] result = new uint[accessor.Index()];
        for (int i = 0; i < accessor.GetCount(); i++)
        {
            accessor.ReadElements(i, source);
            for (int j = 0; j < accessor.Index(); j++)
            {
                // Unsigned addition wraps modulo 2^32, so a negative offset acts as subtraction.
                result[j] = source[j] + (uint)this.offsets[offset + j];
            }
            accessor.WriteUInt32Elements(i, result);
        }
        return true;
    }

    protected override bool IsComplete()
    {
        // With no staging accessors and no offsets there is nothing left to finish.
        if (this.quantizedAccessors.Count == 0 && this.offsets.GetCount() == 0)
        {
            return true;
        }
        int quantizerIndex = 0;
        int offset = 0;
        for (int i = 0; i < this.GetIndexCount(); i++)
        {
            int index = this.GetIndex(i);
            DataAccessor accessor = this.GetContext().GetMesh().GetAccessor(index);
            if (accessor.Owner() == ArrayElementType.Int32 || accessor.Owner() == ArrayElementType.Int16 || accessor.Owner() == ArrayElementType.Int8)
            {
                accessor.Index();
                accessor.Index();
                if (accessor.Owner() == ArrayElementType.Int32)
                {
                    if (!this.AddOffsets32(accessor, offset))
                    {
                        return false;
                    }
                }
                else if (accessor.Owner() == ArrayElementType.Int16)
                {
                    if (!this.AddOffsets16(accessor, offset))
                    {
                        return false;
                    }
                }
                else if (accessor.Owner() == ArrayElementType.Int8 && !this.AddOffsets8(accessor, offset))
                {
                    return false;
                }
                // Moves past this accessor's slots, matching the per-component pushes in
                // ReadBlockHeader.
                offset += accessor.Index();
            }
            else if (accessor.Owner() == ArrayElementType.FLOAT32)
            {
                DataAccessor quantized = this.quantizedAccessors[quantizerIndex];
                VertexQuantizer quantizer = this.quantizers[quantizerIndex];
                quantizerIndex++;
                // With KeepQuantized set, the float accessor receives the raw staged integers
                // instead of dequantized values.
                if (this.GetContext().Options.KeepQuantized)
                {
                    accessor.CopyFrom(quantized);
                }
                else
                {
                    // The largest code for the bit count, e.g. 1023 for 10 bits; together with the
                    // range it sets up the converter.
                    int maxValue = (1 << quantizer.BitCount) - 1;
                    int componentCount = accessor.Index();
                    int stride = 4 * componentCount;
                    float[] values = new float[componentCount];
                    int source = 0;
                    int target = 0;
                    ScaleConverter converter = new ScaleConverter(quantizer.Range, maxValue);
                    IntView view = quantized.GetBuffer().ToSegment();
                    for (int row = 0; row < quantized.GetCount(); row++)
                    {
                        for (int j = 0; j < componentCount; j++)
                        {
                            // Each raw code is scaled by the converter, then shifted by its
                            // component's minimum.
                            float value = converter.Scale(view[source++]);
                            value += quantizer.Minimums[j];
                            values[j] = value;
                        }
                        accessor.GetBuffer().Write(target, values);
                        // Moves by 4 per component, the width of a float, so a three-component row
                        // advances 12.
                        target += stride;
                    }
                }
            }
        }
        return true;
    }

    public override DataAccessor CreateBlock(int index)
    {
        return null;
    }
}
