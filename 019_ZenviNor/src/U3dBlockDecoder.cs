/// <summary>
/// Base for block decoders. Initialize stores the id handler and entity index, and it must run
/// first because ReadIndexTable uses both. ReadIndexTable reads attribute descriptors, adds each
/// one to the entity index, and records the mapping from table position to entity id and back
/// again. ReadBlock runs the subclass header read, validation and completion check in that order.
/// </summary>
internal abstract class U3dBlockDecoder
{
    /// <summary>
    /// Stays empty until ReadIndexTable reads a positive count, so GetIndexCount is 0 before then,
    /// and each such read replaces it.
    /// </summary>
    private int[] indices = new int[0];
    private BaseIdHandler idHandler;
    private EntityIndex entityIndex;
    /// <summary>
    /// Maps an entity id back to its table position, and it is not cleared when ReadIndexTable runs
    /// again.
    /// </summary>
    private IntStack indexMap = new IntStack();
    protected U3dBlockDecoder()
    {
    }
    protected abstract bool ReadBlockHeader(ByteReader reader);
    public abstract DataAccessor CreateBlock(int index);
    public virtual bool Initialize(BaseIdHandler handler, EntityIndex entities)
    {
        entityIndex = entities;
        idHandler = handler;
        return true;
    }
    public virtual bool ReadIndexTable(ByteReader reader)
    {
        int count;
        // The count is a raw int when dlwf() returns less than 20, and a compressed unsigned value
        // otherwise. A value above int.MaxValue becomes negative in the cast and fails the check
        // below.
        if (idHandler.dlwf() < 20)
        {
            if (!reader.Read(out count))
            {
                return NumericHelpers.AlwaysFalse();
            }
        }
        else
        {
            if (!U3dIntegerDecoder.ReadCompressedUInt(out uint packedCount, reader))
            {
                return NumericHelpers.AlwaysFalse();
            }
            count = (int)packedCount;
        }
        if (count <= 0)
        {
            return NumericHelpers.AlwaysFalse();
        }
        indices = new int[count];
        EntityIndex entities = entityIndex;
        int version = idHandler.dlwf();
        // Each entry is four bytes (attribute, element type code, component count, flag) followed
        // by an offset.
        for (int index = 0; index < count; index++)
        {
            if (!reader.Read(out byte attribute))
            {
                return NumericHelpers.AlwaysFalse();
            }
            if (!reader.Read(out byte elementTypeCode))
            {
                return NumericHelpers.AlwaysFalse();
            }
            if (!reader.Read(out byte componentCount))
            {
                return NumericHelpers.AlwaysFalse();
            }
            if (!reader.Read(out byte flag))
            {
                return NumericHelpers.AlwaysFalse();
            }
            ArrayElementType elementType = (ArrayElementType)elementTypeCode;
            DataAccessor accessor = new DataAccessor();
            accessor.caba((VertexAttribute2)attribute);
            accessor.caaq(componentCount);
            accessor.caas(elementType);
            accessor.caau(flag > 0);
            // If GetElementSize returns 4 for the type and there are 3 components, 12 is passed.
            accessor.caaw(NumericHelpers.GetElementSize(elementType) * componentCount);
            ushort offset;
            // Offsets are raw ushorts below version 13 and compressed from version 13 on.
            if (version < 13)
            {
                if (!reader.Read(out offset))
                {
                    return NumericHelpers.AlwaysFalse();
                }
            }
            else
            {
                if (!U3dIntegerDecoder.ReadCompressedUInt(out offset, reader))
                {
                    return NumericHelpers.AlwaysFalse();
                }
            }
            accessor.cabc(offset);
            // Entities added before a later read fails stay in the entity index, and the unread
            // positions of indices stay 0.
            int entityId = entities.AddEntity(accessor);
            indices[index] = entityId;
            // When entityId is not below indexMap.bwwa(), bwwm is called with entityId + 1 and -1
            // before the position is stored.
            if (entityId >= indexMap.bwwa())
            {
                indexMap.bwwm(entityId + 1, -1);
            }
            indexMap[entityId] = index;
        }
        return true;
    }
    public virtual bool ReadBlock(ByteReader reader)
    {
        if (!ReadBlockHeader(reader))
        {
            return NumericHelpers.AlwaysFalse();
        }
        if (!ValidateBlock(reader))
        {
            return NumericHelpers.AlwaysFalse();
        }
        // The steps stop at the first failure, so ValidateBlock and IsComplete run only after a
        // successful header read.
        return IsComplete() || NumericHelpers.AlwaysFalse();
    }
    protected virtual bool ValidateBlock(ByteReader reader)
    {
        return true;
    }
    protected virtual bool IsComplete()
    {
        return true;
    }
    public int GetIndex(int position) => indices[position];
    public int GetIndexCount() => indices.Length;
    public BaseIdHandler GetContext() => idHandler;
    protected int MapIndex(int entityId)
    {
        int mapLength = indexMap.bwwa();
        if (entityId >= mapLength)
        {
            // Ids at or beyond indexMap.bwwa() give -1 without indexing the map.
            return -1;
        }
        return indexMap[entityId];
    }
}
