/// <summary>
/// Encodes per-point integer attribute values. Initialize rejects accessors whose owner type is not
/// primitive and may set up a resampler from the input's transform status. ValidateIndices copies
/// the selected points' values into a new Int32 OutputAccessor. WriteIndices then encodes that
/// buffer, optionally resampled, usually zigzag-coded, and either block-coded or written as
/// fixed-width raw bytes. The resampler field links Initialize to WriteIndices, and GetValues reads
/// OutputAccessor, so the calls must run in that order.
/// </summary>
internal class IndexBufferWriter : AttributeProcessor2
{
    /// <summary>
    /// Stays null when CreateHandler returns none or MapAttributes rejects it; WriteIndices then
    /// writes mode -2 and skips resampling and the trailing resampler data.
    /// </summary>
    private ResamplerBase2 resampler;

    public override AttributeKind2 GetDataType()
    {
        return AttributeKind2.Integer;
    }

    /// <summary>
    /// Returns false only when the base fails or the owner type is not primitive; a missing or
    /// rejected resampler still returns true and just leaves resampler null.
    /// </summary>
    public override bool Initialize(EntryListBase entries, int attributeId)
    {
        if (!base.Initialize(entries, attributeId))
        {
            return false;
        }

        if (GetDataType() == AttributeKind2.Integer && !NumericHelpers.IsPrimitiveType(GetAccessor().Owner()))
        {
            return false;
        }

        TransformKind transformKind = entries.GetInput().GetStatus(GetAccessor());
        resampler = CreateHandler(transformKind);
        if (resampler != null)
        {
            if (!MapAttributes(resampler))
            {
                resampler = null;
            }
        }

        return true;
    }

    /// <summary>
    /// With a context, the output's index map is sized to the source point count; without one,
    /// CopyMappedValues gets 0 and no map is made.
    /// </summary>
    public override bool ValidateIndices(int[] pointIds)
    {
        if (GetContext() != null)
        {
            if (!CopyMappedValues(pointIds, GetContext().GetSource().GetPointCount()))
            {
                return false;
            }
        }
        else if (!CopyMappedValues(pointIds, 0))
        {
            return false;
        }

        // Builds a reverse map from each value index to its point's position in pointIds, then
        // sets every source point's mapped index to that position. Example: pointIds {5, 2} with
        // MapIndex as identity give valueIndices[5]=0 and valueIndices[2]=1, so source point 2
        // maps to output entry 1.
        if (GetIsLocked())
        {
            DataAccessor accessor = GetAccessor();
            DataAccessor output = OutputAccessor;
            IntView valueIndices = IntView.Allocate(accessor.GetCount());
            for (int i = 0; i < pointIds.Length; i++)
            {
                valueIndices[accessor.MapIndex(pointIds[i])] = i;
            }

            for (int i = 0; i < GetContext().GetSource().GetPointCount(); i++)
            {
                output.SetMappedIndex(i, valueIndices[accessor.MapIndex(i)]);
            }
        }

        return true;
    }

    /// <summary>
    /// Output order: mode byte, source-info byte when a resampler exists, format flag, value data,
    /// then the resampler's own data. Nothing at all is written when the accessor holds no values.
    /// </summary>
    protected override bool WriteIndices(int[] pointIds, BitWriter9 writer)
    {
        if (GetAccessor().GetCount() == 0)
        {
            return true;
        }

        // -2 marks "no resampler"; the unchecked cast writes it as byte 254.
        sbyte mode = -2;
        if (resampler != null)
        {
            if (!CheckAttributes(resampler))
            {
                return false;
            }

            mode = (sbyte)resampler.GetSamplingMode();
        }

        writer.Write((byte)mode);
        if (resampler != null)
        {
            writer.Write((byte)resampler.GetSourceInfo());
        }

        // Index() serves as the component count, so count spans every output entry, e.g. 3
        // components × 10 entries = 30 ints.
        int components = OutputAccessor.Index();
        int count = components * OutputAccessor.GetCount();
        IntView values = GetValues();
        IntView encoded = IntView.Allocate(count);
        if (resampler != null)
        {
            resampler.TryResample(values, encoded, count, components, pointIds);
        }

        // Zigzag runs unless the resampler reports its source ready; with a resampler, the
        // resampled buffer is encoded in place.
        if (resampler == null || !resampler.IsSourceReady())
        {
            ResidualCoder.ZigZagEncode(resampler != null ? encoded : values, count, encoded);
        }

        // Flag 1 means block coding of pointIds.Length × components values, using the input's
        // component format when a context exists; flag 0 means raw bytes.
        if (GetContext() == null || GetContext().GetInput().IsCompressed)
        {
            writer.Write((byte)1);
            VertexLayout layout = new VertexLayout();
            if (GetContext() != null)
            {
                layout.SetComponentFormat(GetContext().GetInput().GetComponentFormat());
            }

            if (!ResidualCoder.EncodeBlock(encoded, pointIds.Length * components, components, layout, writer))
            {
                return false;
            }
        }
        else
        {
            // OR-ing every value finds the highest bit in use, so all values fit in bytesPerValue
            // bytes. Example: highest bit 9 gives 1 + 9/8 = 2 bytes, and a zero mask gives 1 byte.
            uint mask = 0u;
            for (int i = 0; i < count; i++)
            {
                mask |= (uint)encoded[i];
            }

            int highestBit = 0;
            if (mask != 0u)
            {
                highestBit = NumericHelpers.Log2Floor(mask);
            }

            int bytesPerValue = 1 + highestBit / 8;
            writer.Write((byte)0);
            writer.Write((byte)bytesPerValue);
            // When all Int32 bytes are needed, the whole buffer goes out at once; otherwise the
            // first bytesPerValue bytes at offset i*4 of each value are written.
            if (bytesPerValue == NumericHelpers.GetElementSize(ArrayElementType.Int32))
            {
                writer.Write(encoded, 4 * count);
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    writer.Write(encoded, i * 4, bytesPerValue);
                }
            }
        }

        if (resampler != null)
        {
            resampler.Contains(writer);
        }

        return true;
    }

    /// <summary>
    /// Views OutputAccessor's buffer, in its Order(), as components × count ints, that is count*4
    /// bytes.
    /// </summary>
    private IntView GetValues()
    {
        int count = OutputAccessor.Index() * OutputAccessor.GetCount();
        return IntView.Wrap(OutputAccessor.GetBuffer().GetData(), OutputAccessor.Order(), count * 4);
    }

    /// <summary>
    /// Virtual so a subclass can supply another resampler; the default passes the context,
    /// transform kind, current index and a CyclicRangeFilter.
    /// </summary>
    protected virtual ResamplerBase2 CreateHandler(TransformKind transformKind)
    {
        return ResamplerBase2.Create(GetContext(), transformKind, GetCurrentIndex(), new CyclicRangeFilter());
    }

    /// <summary>
    /// Reads one Int32 per point and stores it at a stride of components in the values view, so
    /// with several components only the first slot of each point is filled. Always returns true.
    /// </summary>
    protected virtual bool CopyMappedValues(int[] pointIds, int mappedCount)
    {
        DataAccessor accessor = GetAccessor();
        int components = accessor.Index();
        int pointCount = pointIds.Length;
        PrepareOutput(pointCount, components, mappedCount);
        int position = 0;
        IntView values = GetValues();
        for (int i = 0; i < pointCount; i++)
        {
            int valueIndex = accessor.MapIndex(pointIds[i]);
            int value;
            accessor.ReadInt32(valueIndex, out value);
            values[position] = value;
            position += components;
        }

        return true;
    }

    /// <summary>
    /// Replaces OutputAccessor with an unnormalized Int32 accessor that takes shape and index from
    /// SourceAccessor, uses a byte stride of components × the Int32 size and holds pointCount
    /// entries; an index map is sized only for a non-zero mappedCount.
    /// </summary>
    private void PrepareOutput(int pointCount, int components, int mappedCount)
    {
        DataAccessor output = new DataAccessor();
        output.SetShape(SourceAccessor.Shape());
        output.SetIndex(SourceAccessor.Index());
        output.SetOwner(ArrayElementType.Int32);
        output.SetNormalized(false);
        output.SetByteStride(components * NumericHelpers.GetElementSize(ArrayElementType.Int32));
        output.Allocate(pointCount);
        OutputAccessor = output;
        if (mappedCount != 0)
        {
            OutputAccessor.ResizeIndexMap(mappedCount);
        }
    }
}
