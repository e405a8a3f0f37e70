/// <summary>
/// Decodes a block by giving each index its own array reader. ReadIndexTable reads one kind byte
/// per index and opens a matching reader. ValidateIndexSet then fetches the index list from the
/// collector and checks each index's accessor. The header, data and completion steps run every
/// reader in index order. These later steps use both readers and indices, so the table and
/// index-set steps must have succeeded first.
/// </summary>
internal sealed class ItemSetValidator : U3dBlockDecoder
{
    /// <summary>
    /// Holds one reader per index, in GetIndex order; ReadIndexTable fills it.
    /// </summary>
    private ArrayStreamReader[] readers;
    /// <summary>
    /// Holds the index list from the collector; every reader receives the same list in each later
    /// step.
    /// </summary>
    private int[] indices;
    private IndexResultCollector collector;

    public ItemSetValidator(IndexResultCollector collector)
    {
        this.collector = collector;
    }

    public override bool ReadIndexTable(ByteReader reader)
    {
        if (!base.ReadIndexTable(reader))
        {
            return NumericHelpers.AlwaysFalse();
        }

        // If a read fails part way through, the remaining slots stay null.
        readers = new ArrayStreamReader[GetIndexCount()];
        for (int i = 0; i < GetIndexCount(); i++)
        {
            byte kind;
            if (!reader.Read(out kind))
            {
                return NumericHelpers.AlwaysFalse();
            }

            // A kind that CreateItem doesn't know gives null, and the table read fails.
            readers[i] = CreateItem((AttributeKind2)kind);
            if (readers[i] == null)
            {
                return NumericHelpers.AlwaysFalse();
            }

            if (!readers[i].Open(GetContext(), GetIndex(i)))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }

        return true;
    }

    public override bool ValidateIndexSet(ByteReader reader)
    {
        // A missing collector, or one that yields no indices, fails before any accessor is
        // checked.
        if (collector == null || !collector.TryGetIndices(out indices))
        {
            return NumericHelpers.AlwaysFalse();
        }

        for (int i = 0; i < GetIndexCount(); i++)
        {
            DataAccessor accessor = GetContext().GetAccessorTable().GetAccessor(GetIndex(i));
            if (!collector.IsSupported(accessor))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }

        return base.ValidateIndexSet(reader);
    }

    protected override bool ReadBlockHeader(ByteReader reader)
    {
        int count = GetIndexCount();
        for (int i = 0; i < count; i++)
        {
            if (!readers[i].ReadHeader(indices, reader))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }

        return true;
    }

    protected override bool ValidateBlock(ByteReader reader)
    {
        int count = GetIndexCount();
        for (int i = 0; i < count; i++)
        {
            if (!readers[i].ReadData(indices, reader))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }

        return true;
    }

    protected override bool IsComplete()
    {
        int count = GetIndexCount();
        for (int i = 0; i < count; i++)
        {
            // When shared buffers are on, the reader's buffer is filled from its synced buffer and
            // index validation is skipped for that reader. Without options, or with the flag off,
            // ValidateIndices must pass.
            if (GetContext().Options != null)
            {
                readers[i].GetBuffer();
                if (GetContext().Options.UseSharedBuffers)
                {
                    readers[i].GetBuffer().CopyFrom(readers[i].SyncBuffer());
                    continue;
                }
            }

            if (!readers[i].ValidateIndices(indices))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }

        return true;
    }

    protected ArrayStreamReader CreateItem(AttributeKind2 kind)
    {
        // Each of the four known kinds gets its own reader type; any other value gives null.
        switch (kind)
        {
            case AttributeKind2.Raw:
                return new ArrayStreamReader();
            case AttributeKind2.Quantized:
                return new PixelDecoder5();
            case AttributeKind2.PackedFloat:
                return new PackedFloatArrayType();
            case AttributeKind2.Pixel:
                return new PixelDecoder3();
            default:
                return null;
        }
    }

    public override DataAccessor CreateBlock(int index)
    {
        // A negative mapping returns null instead of indexing the reader array.
        int mapped = MapIndex(index);
        if (mapped < 0)
        {
            return null;
        }

        return readers[mapped].SyncBuffer();
    }
}
