/*
 * Keeps only an offset and a type for a value held in a stream. GetValue deserializes from that
 * offset on each call. SetValue appends a new serialized copy at the end of the stream, moves the
 * offset there and passes it to the callback. Both restore the stream position afterwards.
 */
using System.IO;

/// <summary>
/// Value stored in a binary stream and loaded on demand.
/// </summary>
internal sealed class LazyBinaryValue
{
    private readonly BinaryReader _reader;
    private long _offset;
    private System.Type _lazyLoadType;
    private ItemAction<long> _onOffsetChanged;

    public LazyBinaryValue(BinaryReader reader)
    {
        this._reader = reader;
    }

    public object GetValue()
    {
        return this.LazyLoad();
    }

    public void SetValue(object value)
    {
        this.Save(value);
    }

    public void Initialize(long offset, System.Type type)
    {
        this._offset = offset;
        // A null type leaves any earlier type in place.
        if (type != null)
        {
            this._lazyLoadType = type;
        }
    }

    public void SetCallback(ItemAction<long> onChanged)
    {
        this._onOffsetChanged = onChanged;
    }

    private object LazyLoad()
    {
        if (this._lazyLoadType == null)
        {
            // Without a type there is nothing to read, so null is returned.
            return null;
        }

        var stream = this._reader.BaseStream;
        var backupPosition = stream.Position;
        try
        {
            stream.Position = this._offset;
            return ObjectSerializer.Deserialize(this._lazyLoadType, this._reader);
        }
        finally
        {
            stream.Position = backupPosition;
        }
    }

    private void Save(object value)
    {
        if (this._lazyLoadType == null)
        {
            throw new System.NullReferenceException(StringTable.DecodeString(2109622363));
        }
        var stream = this._reader.BaseStream;
        var backupPosition = stream.Position;
        stream.Position = stream.Length;
        // Older serialized data stays in the stream; only the offset now points past it.
        this._offset = stream.Position;
        ObjectSerializer.Serialize(value, this._lazyLoadType, new BinaryWriter(stream));
        stream.Position = backupPosition;
        var action = this._onOffsetChanged;
        action?.Invoke(this._offset);
    }
}
