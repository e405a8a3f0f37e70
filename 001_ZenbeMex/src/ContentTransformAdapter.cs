/// <summary>
/// Wraps a ChainSource and reads from it on every call, caching nothing.
/// </summary>
internal sealed class ContentTransformAdapter : DocumentHandleBase
{
    //==========================================
    private readonly ChainSource source;

    //==========================================
    internal ContentTransformAdapter(ChainSource source) { this.source = source; }

    //---
    public IDataProvider GetContext() { return source.eqad(); }

    //==========================================
    public override Asn1Object GetDataHandle() { return CreateAdapter(source); }

    //------------------------------------------
    internal static Asn1TaggedObject CreateAdapter(ChainSource chain)
    {
        // A new xci is created on each call.
        xci adapter = new xci(chain.eqag());
        return adapter;
    }
}
