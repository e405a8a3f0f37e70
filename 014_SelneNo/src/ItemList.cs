using System.Collections.Generic;

/// <summary>
/// Items come from a ushort length list stored at Offset.
/// </summary>
internal sealed class ItemList<T> : BinaryRecord
    where T : RangeInitializer, new()
{
    private List<T> list = new List<T>();

    internal ItemList(long offset, long length)
        : base(offset, length)
    {
    }

    public int GetCount()
    {
        return this.list.Count;
    }

    /// <summary>
    /// Gets the <see cref="T"/> at the specified index.
    /// </summary>
    public T this[int index]
    {
        get
        {
            return this.list[index];
        }
    }

    public T[] ToArray()
    {
        return this.list.ToArray();
    }

    /// <summary>
    /// Reads the items from the stream.
    /// </summary>
    /// <param name="stream">The stream reader.</param>
    internal override void Read(BinaryStreamReader stream)
    {
        // Every item is initialized with this record's own Offset and its length from the list.
        // Read appends, so calling it twice repeats the items.
        stream.Seek(this.Offset);

        List<ushort> lengths = BinaryRecord.ReadUShortList(stream);

        for (int i = 0; i < lengths.Count; i++)
        {
            T layerInfo = new T();
            layerInfo.InitializeRange(this.Offset, lengths[i], stream);

            this.list.Add(layerInfo);
        }
    }
}
