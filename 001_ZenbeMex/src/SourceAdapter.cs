/*
 * Adapts a document handle to an encodable value backed by either an Asn1Factory value or a
 * wrapped source. The byte and Asn1Factory constructors set the value, and the WrappedSource
 * constructor sets the source. Wrap tries the handle as an adapter, then as an Asn1Factory, then
 * as a wrapped source, and returns null if none matches. Accessors read from the source when it is
 * set and fall back to the value otherwise.
 */
using System;

internal sealed class SourceAdapter : DocumentHandleBase, IEncodableValue
{
    public SourceAdapter(byte[] data)
    {
        value = BinaryValue.FromBytesChecked(data);
    }

    public SourceAdapter(Asn1Factory value)
    {
        this.value = value ?? throw new ArgumentNullException(StringTable.GetString(1245988712));
    }

    public SourceAdapter(WrappedSource source)
    {
        this.source = source ?? throw new ArgumentNullException(StringTable.GetString(1245988709));
    }

    /// <summary>
    /// Wraps the handle if it is of a supported type
    /// </summary>
    /// <param name="handle">Handle to wrap</param>
    /// <returns>Wrapped handle or null</returns>
    public static SourceAdapter Wrap(DocumentHandleBase handle)
    {
        if (handle == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1245988690));
        }

        SourceAdapter adapter = handle as SourceAdapter;
        if (adapter != null)
        {
            return adapter;
        }

        Asn1Factory asn1Value = Asn1Factory.FromHandle(handle);
        if (asn1Value != null)
        {
            return new SourceAdapter(asn1Value);
        }

        WrappedSource wrapped = WrappedSource.FromHandle(handle);
        if (wrapped != null)
        {
            return new SourceAdapter(wrapped);
        }

        return null;
    }

    public Binding GetLayout()
    {
        // A null source, or a source that returns no layout, falls back to a new Binding with the
        // default alias tag.
        return source?.GetLayout() ?? new Binding(AliasTags.Default);
    }

    public byte[] GetBytes()
    {
        return source?.GetBytes() ?? value.ToBytes();
    }

    public override Asn1Object GetDataHandle()
    {
        return source?.GetDataHandle() ?? value;
    }

    private readonly Asn1Factory value;
    private readonly WrappedSource source;
}
