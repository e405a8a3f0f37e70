using System;

/// <summary>
/// A base record holding flags, a link type and an offset.
/// </summary>
internal class ShapeRecord5 : ShallowCloneable
{
    /// <summary>
    /// The source node.
    /// </summary>
    private GlbNode _source;
    /// <summary>
    /// The flags.
    /// </summary>
    private uint _flags;
    /// <summary>
    /// The linked record type.
    /// </summary>
    private WmfRecordType _link;
    /// <summary>
    /// The offset.
    /// </summary>
    private uint _offset;

    private ShapeRecord5(GlbNode source)
    {
        _source = source;
    }

    /// <summary>
    /// Loads the properties from another instance of <see cref="ShapeRecord5"/> object.
    /// </summary>
    /// <param name="opsrc">The source record.</param>
    internal ShapeRecord5(ShapeRecord5 opsrc)
    {
        _flags = opsrc._flags;
        _link = opsrc._link;
        _offset = opsrc.GetOffset();
    }

    internal GlbNode GetSource() => _source;

    internal uint GetFlags() => _flags;

    internal void SetFlags(uint value)
    {
        _flags = value;
    }

    public WmfRecordType GetLink() => _link;

    public void SetLink(WmfRecordType value)
    {
        _link = value;
    }

    internal uint GetOffset() => _offset;

    internal void SetOffset(uint value)
    {
        _offset = value;
    }

    /// <summary>
    /// Gets the size of this data section.
    /// </summary>
    internal virtual Int32 ItemSize() => 6;

    /// <summary>
    /// Sets the flags from the section size.
    /// </summary>
    internal void InitFlags()
    {
        // Flags hold the size in 16-bit words. For example, the default size 6 gives 3, and an odd
        // size is rounded down.
        SetFlags((uint)(this.ItemSize() / 2));
    }
}
