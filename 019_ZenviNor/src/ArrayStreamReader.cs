/*
 * Reads fixed-width records from a ByteReader into a DataAccessor buffer. Open binds the reader to
 * a BaseIdHandler and takes the accessor at the given table index, while OpenBuffer uses an
 * accessor the caller supplies. One of the two must run before any read, because every read goes
 * through currentBuffer. TryRead and ReadIndexed size the buffer from the index list and then call
 * ReadBlocks. A second accessor set with SetCachedBuffer can receive the current buffer's index
 * map through SyncBuffer.
 */
using System;

internal class ArrayStreamReader
{
    protected BaseIdHandler dataSource;

    protected DataAccessor currentBuffer;

    private DataAccessor cachedBuffer;

    /// <summary>
    /// The value -1 marks a buffer that came through OpenBuffer and not from a source table.
    /// </summary>
    private int index = -1;

    public ArrayStreamReader()
    {
    }

    public virtual bool Open(BaseIdHandler source, int index)
    {
        this.dataSource = source;
        this.currentBuffer = source.GetAccessorTable().GetAccessor(index);
        this.index = index;
        return true;
    }

    public virtual bool OpenBuffer(DataAccessor vertices)
    {
        this.currentBuffer = vertices;
        this.index = -1;
        return true;
    }

    public virtual bool TryRead(int[] vertexIndexList, ByteReader reader)
    {
        this.currentBuffer.Allocate(vertexIndexList.Length);
        return this.ReadBlocks(vertexIndexList, reader) || NumericHelpers.AlwaysFalse();
    }

    public DataAccessor GetBuffer()
    {
        return this.currentBuffer;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public BaseIdHandler GetDataSource()
    {
        return this.dataSource;
    }

    /// <summary>
    /// Checks every sample id of the header against the source's accessor table, so a header with
    /// zero samples passes. A source with format version below 20 gives the table's accessor
    /// directly, and a later version goes through LoadAccessor.
    /// </summary>
    protected virtual bool CheckIndices(ResamplerBase2 header)
    {
        for (int i = 0; i < header.GetSampleCount(); ++i)
        {
            int position = this.dataSource.GetAccessorTable().FindIndex(header.GetSampleId(i));
            if (position == -1)
                return NumericHelpers.AlwaysFalse();

            DataAccessor accessor;
            if (this.dataSource.GetFormatVersion() < 20)
                accessor = this.dataSource.GetAccessorTable().GetAccessor(position);
            else
                accessor = this.dataSource.LoadAccessor(position);

            if (accessor == null || !header.Supports(accessor))
                return NumericHelpers.AlwaysFalse();
        }

        return true;
    }

    /// <summary>
    /// Only the length of the index list is used. With 3 entries and a Depth() of 12, three 12-byte
    /// reads land at offsets 0, 12 and 24. The first failed read ends the loop, and any blocks
    /// already written stay in place.
    /// </summary>
    protected virtual bool ReadBlocks(int[] vertexIndexList, ByteReader reader)
    {
        int num1 = vertexIndexList.Length;
        int capacity1 = this.currentBuffer.Depth();
        byte[] numArray1 = new byte[capacity1];
        int num3 = 0;
        for (int i = 0; i < num1; ++i)
        {
            if (!reader.Read(numArray1, capacity1))
                return NumericHelpers.AlwaysFalse();

            this.currentBuffer.GetBuffer().SetBytes(num3, numArray1, capacity1);
            num3 += capacity1;
        }

        return true;
    }

    public virtual bool ReadIndexed(int[] vertexIndexList, ByteReader reader)
    {
        if (this.currentBuffer.Index() > 0 && this.currentBuffer.Allocate(vertexIndexList.Length))
            return this.ReadBlocks(vertexIndexList, reader) || NumericHelpers.AlwaysFalse();

        return NumericHelpers.AlwaysFalse();
    }

    public virtual bool ReadOptional(int[] vertexIndexList, ByteReader reader)
    {
        return true;
    }

    public virtual bool ValidateIndices(int[] faceList)
    {
        return true;
    }

    public DataAccessor SyncBuffer()
    {
        // The map is copied only when the current buffer has an index map and the cached buffer
        // exists without one. In every other case the cached buffer, possibly null, is returned
        // unchanged.
        if (!this.currentBuffer.HasNoIndexMap() && this.cachedBuffer != null && this.cachedBuffer.HasNoIndexMap())
        {
            int length = this.currentBuffer.GetIndexMap().Length;
            this.cachedBuffer.ResizeIndexMap(length);
            for (int i = 0; i < length; ++i)
                this.cachedBuffer.SetMappedIndex(i, this.currentBuffer.MapIndex(i));
        }

        return this.cachedBuffer;
    }

    public void SetCachedBuffer(DataAccessor vertices)
    {
        this.cachedBuffer = vertices;
    }
}
