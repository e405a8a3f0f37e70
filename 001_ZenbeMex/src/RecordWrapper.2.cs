/*
 * Wraps a required DataBlock2 with an optional KeyInfo and ExtensionInfo and renders them as an
 * AsnObject. The static factories build wrappers through ArgumentList and return an existing
 * RecordWrapper unchanged.
 */
using System;

internal sealed class RecordWrapper : NodeBase2
{
    private readonly DataBlock2 _data;
    private readonly KeyInfo _keyInfo;
    private readonly ExtensionInfo _extensionInfo;

    /// <summary>
    /// The shorter constructors forward to the three-argument one with null for the parts not
    /// given.
    /// </summary>
    public RecordWrapper(DataBlock2 data) : this(data, (KeyInfo)null, (ExtensionInfo)null)
    {
    }

    public RecordWrapper(DataBlock2 data, KeyInfo keyInfo) : this(data, keyInfo, (ExtensionInfo)null)
    {
    }

    public RecordWrapper(DataBlock2 data, ExtensionInfo extensionInfo) : this(data, (KeyInfo)null, extensionInfo)
    {
    }

    public RecordWrapper(DataBlock2 data, KeyInfo keyInfo, ExtensionInfo extensionInfo)
    {
        _data = data;
        _keyInfo = keyInfo;
        _extensionInfo = extensionInfo;
    }

    /// <summary>
    /// A null input gives null rather than an exception, unlike FromRecord.
    /// </summary>
    public static RecordWrapper FromObject(object obj)
    {
        if (obj == null) { return null; }
        if (obj is RecordWrapper wrapper) { return wrapper; }
        return new RecordWrapper(ArgumentList.GetInstance(obj));
    }

    public static RecordWrapper FromSource(SourceStream obj, bool explicitly)
    {
        return new RecordWrapper(ArgumentList.GetInstance(obj, explicitly));
    }

    /// <summary>
    /// A null argument throws ArgumentNullException; when ArgumentList.GetInstance yields null the
    /// method returns null instead of wrapping it.
    /// </summary>
    public static RecordWrapper FromRecord(NodeBase2 obj)
    {
        if (obj == null) { throw new ArgumentNullException(StringTable2.Lookup(-2077955728)); }
        if (obj is RecordWrapper tag) { return tag; }
        var list = ArgumentList.GetInstance(obj);
        if (list != null) { return new RecordWrapper(list); }
        return null;
    }

    /// <summary>
    /// Differs from FromSource only in using ArgumentList.GetInstanceLenient.
    /// </summary>
    public static RecordWrapper FromSourceLenient(SourceStream obj, bool explicitly)
    {
        return new RecordWrapper(ArgumentList.GetInstanceLenient(obj, explicitly));
    }

    public DataBlock2 GetFirst() { return _data; }
    public KeyInfo GetSecond() { return _keyInfo; }
    public ExtensionInfo GetThird() { return _extensionInfo; }

    /// <summary>
    /// Builds a three-slot list with the data first, then key info and extension info through
    /// AddOptional with indexes 0 and 1, wrapped in a ValueCollection2.
    /// </summary>
    public override AsnObject ToAsnObject()
    {
        var vec = new ItemList5(3);
        vec.Add(_data);
        vec.AddOptional(false, 0, _keyInfo);
        vec.AddOptional(false, 1, _extensionInfo);
        return new ValueCollection2(vec);
    }
}
