/// <summary>
/// Carries one object's handles (own, owner, reactor, extension dictionary, layer, line type and
/// parent), its name, a map of FileTimeRecord values keyed by int, and a SegmentBitReader. All of
/// it sits behind getter and setter pairs, except the map.
/// </summary>
internal sealed class ObjectRecord2
{
    /// <summary>
    /// Each handle is 0 until its setter runs, and no setter checks the value it is given.
    /// </summary>
    private long handle;
    private long ownerHandle;
    private long reactorHandle;
    private long xDictionaryHandle;
    private long layerHandle;
    private long lineTypeHandle;
    private string name;
    private long parentHandle;
    /// <summary>
    /// The map is created with the record and has no setter. GetEntries hands out this same
    /// instance, so callers fill and read it directly.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, FileTimeRecord> entries = new System.Collections.Generic.Dictionary<int, FileTimeRecord>();
    private SegmentBitReader extension;

    public long GetHandle()
    {
        return handle;
    }

    public void SetHandle(long value)
    {
        handle = value;
    }

    public long GetOwnerHandle()
    {
        return ownerHandle;
    }

    public void SetOwnerHandle(long value)
    {
        ownerHandle = value;
    }

    public long GetReactorHandle()
    {
        return reactorHandle;
    }

    public void SetReactorHandle(long value)
    {
        reactorHandle = value;
    }

    public long GetXDictionaryHandle()
    {
        return xDictionaryHandle;
    }

    public void SetXDictionaryHandle(long value)
    {
        xDictionaryHandle = value;
    }

    public long GetLayerHandle()
    {
        return layerHandle;
    }

    public void SetLayerHandle(long value)
    {
        layerHandle = value;
    }

    public long GetLineTypeHandle()
    {
        return lineTypeHandle;
    }

    public void SetLineTypeHandle(long value)
    {
        lineTypeHandle = value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public System.Collections.Generic.Dictionary<int, FileTimeRecord> GetEntries()
    {
        return entries;
    }

    public long GetParentHandle()
    {
        return parentHandle;
    }

    public void SetParentHandle(long value)
    {
        parentHandle = value;
    }

    public SegmentBitReader GetExtension()
    {
        return extension;
    }

    public void SetExtension(SegmentBitReader value)
    {
        extension = value;
    }
}
