/*
 * A read-only value that wraps one PrimitiveReader and forwards nearly every call to it. Byte and
 * char lists go to overloads of the reader's daqb, and WriteString first converts its text through
 * FontResolver.bizn. Finish passes only a flag. WriteTo emits the debug name when one is set,
 * otherwise lets the reader write itself, and then always makes one more daqb call with the same
 * builder.
 */
using System;
using System.Diagnostics;

internal readonly struct EncodedPayload3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly PrimitiveReader source;

    /// <summary>
    /// it is debug support only
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly String debugName;

    internal EncodedPayload3(PrimitiveReader id)
    {
        debugName = null;
        source = id;
    }

    public PrimitiveReader GetSource()
    {
        return source;
    }

    /// <summary>
    /// it is debug support only
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string DebugName => debugName;

    public string GetDisplayName()
    {
        string s = DebugName;
        // The constructor stores null in debugName, so values it builds always take the reader's
        // name.
        if (s == null) s = GetSource().daqw();
        return s;
    }

    public bool WriteString(String name)
    {
        return WriteBytes(FontResolver.bizn(name));
    }

    public bool WriteBytes(ItemList<byte> name)
    {
        return GetSource().daqb(name, true, true);
    }

    public bool WriteBytes(ItemList<char> name)
    {
        return GetSource().daqb(name, true);
    }

    /// <summary>
    /// Differs from WriteBytes only in passing false as daqb's last flag.
    /// </summary>
    internal bool WriteRawBytes(ItemList<byte> name)
    {
        return GetSource().daqb(name, true, false);
    }

    internal bool Finish()
    {
        return GetSource().daqb(true);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ItemList<byte> Bytes => GetSource().daqx();

    public void WriteTo(ValueWriter builder)
    {
        if (builder == null)
        {
            Diagnostics2.awnq(StringTable2.Lookup(-2077858270));
        }

        if (DebugName == null)
        {
            GetSource().daqc(builder);
        }
        else
        {
            builder.enjn(DebugName);
        }

        GetSource().daqb(builder);
    }

    public override string ToString()
    {
        return GetSource().dara();
    }
}
