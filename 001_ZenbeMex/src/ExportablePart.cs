/// <summary>
/// Wraps a source record or a big number in a WrappedObject and serializes it by writing that
/// single item; GetSource reads the wrapped value back.
/// </summary>
internal sealed class ExportablePart : BinarySerializable, IDescriptor
{
    public ExportablePart(ISourceRecord document)
    {
        wrapped = new WrappedObject(document);
    }

    public ExportablePart(BigNumber2 document)
    {
        wrapped = new WrappedObject(document);
    }

    public string GetDescription()
    {
        return StringTable.GetString(1246076473);
    }

    public override byte[] ToBytes()
    {
        // Any exception from base serialization is swallowed and reported as null, so callers must
        // handle a null result.
        try
        {
            return base.ToBytes();
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    public override void WriteTo(BlockStreamWriter exporter)
    {
        exporter.WriteItem(wrapped);
    }

    public BigNumber2 GetSource()
    {
        return wrapped.GetValue();
    }

    internal readonly WrappedObject wrapped;
}
