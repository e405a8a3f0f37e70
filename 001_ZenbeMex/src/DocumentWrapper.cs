/// <summary>
/// Wraps a ChainSource as both a record reader and a data provider. Read returns the source's next
/// item. GetDataHandle builds an ASN.1 value from whatever the source's ReadAll returns.
/// </summary>
internal sealed class DocumentWrapper : IRecordReader2, IDataProvider
{
    private readonly ChainSource mSource;

    internal DocumentWrapper(ChainSource source)
    {
        mSource = source;
    }

    public IDataProvider Read()
    {
        return mSource.ReadNext();
    }

    public Asn1Object GetDataHandle()
    {
        return CreateValue(mSource);
    }

    internal static Asn1Value CreateValue(ChainSource source)
    {
        return Asn1Value.Create(source.ReadAll());
    }
}
