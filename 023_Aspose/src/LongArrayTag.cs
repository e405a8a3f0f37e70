using System;

/// <summary>
/// Provides access to a tag holding unsigned 32-bit values.
/// </summary>
[ArrayLayout(ClassKind.Sealed)]
internal sealed class LongArrayTag : ArrayTag
{
    #region Fields

    /// <summary>
    /// The Value/s contained in this tag.
    /// </summary>
    private uint[] values;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LongArrayTag"/> class.
    /// </summary>
    /// <param name="tag">The TIFF tag.</param>
    public LongArrayTag(TiffTag tag)
        : base((ushort)tag)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LongArrayTag"/> class.
    /// </summary>
    /// <param name="tag">The TIFF tag.</param>
    [ConstructorMarker]
    public LongArrayTag(ushort tag)
        : base(tag)
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the value (s) contained in this tag.
    /// </summary>
    /// <value>The value (s) contained in this tag.</value>
    [Length]
    public uint[] Values
    {
        get
        {
            return this.values;
        }

        set
        {
            this.values = value;
        }
    }

    /// <summary>
    /// Gets the number of bytes required to store one sample of this tag.
    /// </summary>
    /// <value>The number of bytes required to store one sample of this tag.</value>
    public override byte BytesPerSample
    {
        get
        {
            // ReadFrom uses this size to decide whether the values sit inline.
            return sizeof(uint);
        }
    }

    /// <summary>
    /// Returns the actual value stored in this tag.
    /// </summary>
    /// <value>The actual value.</value>
    public override object ValueObject
    {
        get
        {
            return this.Values;
        }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Returns the values contained in this tag.
    /// </summary>
    /// <returns>The values as an array.</returns>
    public override Array GetArray()
    {
        return this.Values;
    }

    /// <summary>
    /// Gets the data type of the tag.
    /// </summary>
    /// <returns>The data type of the tag.</returns>
    public override DataType GetDataType()
    {
        return DataType.Long;
    }

    /// <summary>
    /// Sets the tag value from an Object.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public override void SetValue(object value)
    {
        // A value of any other type, such as int[] or ulong[], casts to null. Values is assigned
        // before the check, so a failed call leaves it null.
        this.Values = value as uint[];
        if (this.Values == null)
        {
            throw new ArgumentException(ResourceCache.Lookup(596806061));
        }
    }

    /// <summary>
    /// Writes the values of this tag when they do not fit inline.
    /// </summary>
    /// <param name="writer">The <see cref="BinaryPayloadWriter"/> to use.</param>
    /// <returns>The count written, or 0 if nothing was written.</returns>
    public override long WriteTo(BinaryPayloadWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596806093));
        }

        byte alignment = writer.BlockAlignment;
        ulong count = Count;
        uint[] data = this.Values;
        // Values are written only when their byte size exceeds writer.BlockAlignment. Otherwise
        // nothing is written and 0 is returned.
        if (count * BytesPerSample > alignment)
        {
            writer.WriteUInt32s(data);
            return (long)Count;
        }

        return 0;
    }

    /// <summary>
    /// Reads the values of this tag.
    /// </summary>
    /// <param name="source">The source to read from.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count to read.</param>
    protected override void ReadFrom(ByteSource2 source, long offset, long count)
    {
        long byteCount = Chunk.d(count, BytesPerSample);
        // When the data fits within BlockAlignment, the values are read at offset itself rather
        // than through a stored pointer.
        if (byteCount <= source.BlockAlignment)
        {
            this.Values = source.mqj(offset, count);
            return;
        }

        long dataOffset = source.npiFv(offset);
        // The values are read only if they end within source.d(). Otherwise Values keeps its prior
        // value, which is null for a fresh tag.
        if (dataOffset + byteCount <= source.d())
        {
            this.Values = source.mqj(dataOffset, count);
        }
    }

    /// <summary>
    /// Creates an empty tag with the same tag id.
    /// </summary>
    /// <returns>A new tag.</returns>
    protected override Chunk CreateEmpty()
    {
        return new LongArrayTag(ivw());
    }

    /// <summary>
    /// Makes a deep copy of this tag in the passed copy.
    /// </summary>
    /// <param name="copy">The tag to contain the copy.</param>
    protected override void CopyFrom(Chunk copy)
    {
        ((LongArrayTag)copy).Values = ArrayCloner.d(this.Values);
        base.CopyFrom(copy);
    }

    /// <summary>
    /// Writes the values and the count of this tag.
    /// </summary>
    /// <param name="writer">The <see cref="BinaryPayloadWriter"/> to use.</param>
    protected override void Serialize(BinaryPayloadWriter writer)
    {
        // Values are written before the count, so reading this form back must take them in the
        // same order.
        writer.WriteUInt32s(this.Values);
        Chunk.d(writer, Count);
    }

    #endregion Methods
}
