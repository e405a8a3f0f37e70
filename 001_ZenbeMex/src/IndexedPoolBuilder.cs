using System.IO;
using System.Text;

/// <summary>
/// Builds a fixed-size pool of items together with an index of entries.
/// </summary>
/// <remarks>
/// <para>
/// Item data is written from the end of a 512 byte block towards its start,
/// entries are written from its start. The last byte holds the entry count.
/// </para>
/// <para>
/// Identical items are stored only once.
/// </para>
/// </remarks>
internal abstract class IndexedPoolBuilder
{
    #region Fields

    /// <summary>
    /// Offsets of the items already stored, by hash code.
    /// </summary>
    private readonly ChangeCounter offsets;
    /// <summary>
    /// Entries in the order they were added.
    /// </summary>
    private readonly BaseOptions entries;
    /// <summary>
    /// Stream that holds the pool block.
    /// </summary>
    private readonly MemoryStream data;
    /// <summary>
    /// Binary writer over the pool stream.
    /// </summary>
    private readonly BinaryWriter writer;
    /// <summary>
    /// Offset of the free space end where new items will be put.
    /// </summary>
    private int freeOffset;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes an empty instance of the <see cref="IndexedPoolBuilder"/> class.
    /// </summary>
    protected IndexedPoolBuilder(int capacity)
    {
        offsets = new ChangeCounter();
        entries = new BaseOptions(capacity);
        data = new MemoryStream(512);
        writer = new BinaryWriter(data, Encoding.Unicode);
        // 0x1fe is 510, so items grow downward from byte 510. Bytes 510 and 511 stay free and the
        // entry count goes into byte 511.
        freeOffset = 0x1fe; // The last two bytes are reserved, the final one for the entry count
    }

    #endregion

    #region Methods

    /// <summary>
    /// Inserts an item into the pool.
    /// </summary>
    /// <param name="row">Entry row.</param>
    /// <param name="column">Entry column.</param>
    /// <param name="value">Item data.</param>
    /// <returns>If <c>true</c> inserted successfully.</returns>
    internal bool TryAddItem(int row, int column, IFlagCodec value)
    {
        // Duplicates are found by GetHashCode alone, so identical items must return the same hash.
        int key = value.GetHashCode();

        int offset = offsets[key];

        // Only an item with no recorded offset is written. A known item adds just a new entry
        // pointing at the stored offset.
        if (ChangeCounter.evhg(offset))
        {
            offset = 0;

            int length = value.ToCode(true);
            if (MathUtil.adye(length))
                length++;

            // Room is checked before freeOffset moves, so a failed add leaves the pool unchanged.
            if (!HasRoom(length))
                return false;

            // A zero-length item writes nothing and its entry gets offset 0.
            if (length > 0)
            {
                freeOffset -= length;
                data.Seek(freeOffset, SeekOrigin.Begin);

                value.WriteFlag(writer, true);

                // Offsets are kept in two-byte units. Example: freeOffset 500 is stored as 250.
                offset = freeOffset/2;
                offsets[key] = offset;
            }
        }
        else
        {
            // A reused item still needs room for its new entry.
            if (!HasRoom(0))
                return false;
        }

        // Inserting the position of the value in the pool
        entries.enon(row, column, CreateEntry(offset));

        // ok
        return true;
    }

    /// <summary>
    /// Return all collected data.
    /// </summary>
    /// <returns>Pool data.</returns>
    internal PoolResult Finish()
    {
        // Seek to the beginning of the data
        data.Seek(0, SeekOrigin.Begin);

        // Place entry list at the start of the block
        entries.aeti(writer);

        // Place the total number of entries in the last byte
        data.Seek(data.Capacity - 1, SeekOrigin.Begin);
        // The count is cast to a byte, so counts above 255 wrap.
        writer.Write((byte) entries.enop());

        // Return created records.
        return new PoolResult(entries.enol(), entries.enom(), data.ToArray());
    }

    /// <summary>
    /// Free space available
    /// </summary>
    /// <returns>number of free bytes</returns>
    internal int GetUsedSize()
    {
        // Despite the name, this is the free gap between the item area and the entry list, as the
        // doc comment says.
        return freeOffset - entries.euxo();
    }

    /// <summary>
    /// Overridden by successors, because successors work with different entries.
    /// </summary>
    /// <param name="idx">Offset of the item in the pool.</param>
    protected abstract object CreateEntry(int idx);

    /// <summary>
    /// Check if item can be added to the pool.
    /// </summary>
    /// <param name="addlSize">Size of added item.</param>
    /// <returns>If <c>true</c> can be added.</returns>
    private bool HasRoom(int addlSize)
    {
        // Compares the free gap with the entry list's own requirement plus the new item's length.
        return GetUsedSize() >= entries.euxq() + addlSize;
    }
    #endregion
}
