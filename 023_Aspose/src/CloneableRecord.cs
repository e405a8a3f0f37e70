/*
 * Base for records that carry a parent source, a format context, metadata and a dirty flag, each
 * read and written through plain accessors.
 */
using System;

internal abstract class CloneableRecord : ICloneable
{
    protected ByteSource parent;

    private BitFormat context;
    private NodeMetadata metadata;
    private bool dirty;

    protected CloneableRecord()
    {
    }

    public BitFormat GetContext()
    {
        return context;
    }

    public void SetContext(BitFormat value)
    {
        context = value;
    }

    public ByteSource GetParent()
    {
        return parent;
    }

    public void SetParent(ByteSource value)
    {
        parent = value;
    }

    public NodeMetadata GetMetadata()
    {
        return metadata;
    }

    public void SetMetadata(NodeMetadata value)
    {
        metadata = value;
    }

    public bool IsDirty()
    {
        return dirty;
    }

    public void SetDirty(bool value)
    {
        dirty = value;
    }

    /// <summary>
    /// MemberwiseClone copies the fields as they stand, so the copy shares the parent, context and
    /// metadata objects with the original.
    /// </summary>
    public CloneableRecord ShallowCopy()
    {
        return (CloneableRecord)MemberwiseClone();
    }

    object ICloneable.Clone()
    {
        return ShallowCopy();
    }
}
