/*
 * Reads a file's block layout and maps each entity index to the block decoder that can build an
 * accessor for it. Attach stores the reader and entity index, records the header version and, for
 * versions 13 and above, may add an object model to the groups. It then runs the Initialize and
 * CheckLayoutReady hooks and calls ReadBlocks. ReadBlocks reads a one-byte block count and calls
 * TryStore once per block. It then initializes every decoder, reads their index tables and builds
 * blockByIndex. GetAccessor uses that table to hand an entity index to its decoder.
 */
using System;

/// <summary>
/// Base reader that parses a file header, sets up block decoders and maps entity indexes to blocks.
/// </summary>
internal abstract class BaseIdHandler
{
    protected ByteReader reader;
    protected EntityIndex entityIndex;
    protected AccessMode accessMode;
    /// <summary>
    /// Entry e holds the position in decoders of the decoder that lists entity e. It stays null
    /// until ReadBlocks builds it, and GetAccessor checks for that.
    /// </summary>
    private int[] blockByIndex;
    private int version;

    /// <summary>
    /// ReadBlocks calls this once per block number, from 0 up to the block count minus one, and a
    /// false result aborts the whole read.
    /// </summary>
    protected abstract bool TryStore(int blockNumber);

    protected U3dBlockDecoder[] decoders = new U3dBlockDecoder[0];
    internal FlagState flags = new FlagState();

    protected BaseIdHandler(AccessMode mode)
    {
        accessMode = mode;
    }

    public int GetVersion()
    {
        return version;
    }

    public void SetVersion(int value)
    {
        version = value;
    }

    public EntityIndex GetEntityIndex()
    {
        return entityIndex;
    }

    public AccessMode GetAccessMode()
    {
        return accessMode;
    }

    public virtual bool Attach(FileHeader9 header, ByteReader byteReader, EntityIndex index, bool readData)
    {
        reader = byteReader;
        entityIndex = index;
        SetVersion(header.Version);
        if (header.Version >= 13)
        {
            // The object model is read only when bit 0x8000 of the checksum is set.
            // ReadObjectModel adds the model to the groups, and attaching continues.
            if ((header.Checksum & 0x8000) == 0x8000)
            {
                ReadObjectModel();
            }
        }
        // The two hooks run in this order and both must pass before any block is read; the base
        // versions always return true.
        if (!Initialize())
        {
            return NumericHelpers.AlwaysFalse();
        }
        if (!CheckLayoutReady())
        {
            return NumericHelpers.AlwaysFalse();
        }
        return ReadBlocks(readData) || NumericHelpers.AlwaysFalse();
    }

    private void ReadObjectModel()
    {
        ResolverStub resolver = new ResolverStub();
        CadObjectModel model = resolver.Resolve(reader);
        entityIndex.GetGroups().Add(model);
    }

    public bool SetDecoder(int position, U3dBlockDecoder decoder)
    {
        if (position < 0)
        {
            return false;
        }
        if (position >= decoders.Length)
        {
            // The array grows only as far as needed: setting position 3 on an empty array gives
            // length 4, and positions 0 to 2 are left unset.
            Array.Resize(ref decoders, position + 1);
        }
        decoders[position] = decoder;
        return true;
    }

    public U3dBlockDecoder[] GetDecoders()
    {
        return decoders;
    }

    protected virtual bool Initialize()
    {
        return true;
    }

    protected virtual bool CheckLayoutReady()
    {
        return true;
    }

    protected bool ReadBlocks(bool readData)
    {
        byte blockCount;
        // The count is a single byte, so TryStore runs at most 255 times.
        if (!reader.Read(out blockCount))
        {
            return NumericHelpers.AlwaysFalse();
        }
        for (int i = 0; i < blockCount; i++)
        {
            if (!TryStore(i))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }
        // Every decoder in the array is initialized before any index table is read, whatever the
        // block count was. The tables are then read one after another from the same reader.
        foreach (U3dBlockDecoder decoder in decoders)
        {
            if (!decoder.Initialize(this, entityIndex))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }
        foreach (U3dBlockDecoder decoder in decoders)
        {
            if (!decoder.ReadIndexTable(reader))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }

        // This first pass only checks indexes and finds the largest one, so an out-of-range index
        // fails before anything is allocated. For indexes {2, 5} with 10 entities, maxIndex ends
        // at 5; with no indexes it stays at -1 and the table gets length 0.
        int maxIndex = -1;
        int entityCount = entityIndex.GetEntityCount();
        for (int i = 0; i < decoders.Length; i++)
        {
            int indexCount = decoders[i].GetIndexCount();
            for (int k = 0; k < indexCount; k++)
            {
                int entity = decoders[i].GetIndex(k);
                if (entity < 0 || entity >= entityCount)
                {
                    return NumericHelpers.AlwaysFalse();
                }
                maxIndex = Math.Max(entity, maxIndex);
            }
        }

        blockByIndex = new int[maxIndex + 1];
        for (int i = 0; i < decoders.Length; i++)
        {
            int indexCount = decoders[i].GetIndexCount();
            for (int k = 0; k < indexCount; k++)
            {
                int entity = decoders[i].GetIndex(k);
                // If two decoders list the same entity, the later decoder overwrites the earlier
                // one.
                blockByIndex[entity] = i;
            }
        }

        // Block data is read only when it was requested; the MovePrevious hook always runs last.
        if (readData && !ReadBlockData())
        {
            return NumericHelpers.AlwaysFalse();
        }
        return MovePrevious() || NumericHelpers.AlwaysFalse();
    }

    protected virtual bool MovePrevious()
    {
        return true;
    }

    protected virtual bool ReadBlockData()
    {
        foreach (U3dBlockDecoder decoder in decoders)
        {
            if (!decoder.ReadData(reader))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }
        return true;
    }

    public ByteReader GetReader()
    {
        return reader;
    }

    public void SetReader(ByteReader value)
    {
        reader = value;
    }

    public DataAccessor GetAccessor(int index)
    {
        if (index < 0 || index >= entityIndex.GetEntityCount())
        {
            return null;
        }
        // Returns null before ReadBlocks has built the table, or for an index above the largest
        // one any decoder listed.
        if (blockByIndex == null || index >= blockByIndex.Length)
        {
            return null;
        }
        int block = blockByIndex[index];
        return decoders[block].CreateBlock(index);
    }
}
