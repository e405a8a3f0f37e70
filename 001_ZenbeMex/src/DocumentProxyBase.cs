/// <summary>
/// Base for proxies that forward element queries to an IProxyTarget held in Inner, while subclasses
/// supply index mapping, translation and option encoding and decoding. GetElement fetches from the
/// target and hands each record and kind to Record before returning it, so a subclass sees every
/// element handed out. Create builds the ProxyImplementation subclass.
/// </summary>
internal abstract class DocumentProxyBase : IDocumentProxy, IDeflateCodec, IElementSource, IIndexCollection
{
    protected internal IProxyTarget Inner;

    /// <summary>
    /// Three rows of string-table entries, with a null in the last slot of the first row.
    /// GetLookupTable returns this shared array itself, not a copy.
    /// </summary>
    private static readonly string[][] LookupTable = new string[][]
    {
        new string[]{StringTable.Get(1247528700), StringTable.Get(1247528427), StringTable.Get(1247528366), null },
        new string[]{StringTable.Get(1247528825), StringTable.Get(1247527988), StringTable.Get(1247525859), StringTable.Get(1247525603) },
        new string[]{StringTable.Get(1247526932), StringTable.Get(1247525587), StringTable.Get(1247525526), StringTable.Get(1247106046) }
    };

    public DocumentProxyBase(IProxyTarget target) : base(target)
    {
        this.Inner = target;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int ElementCount()
    {
        return this.Inner.ElementCount();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public virtual int ElementLimit()
    {
        // Casts Inner to IElementSource, so the target must implement that interface.
        return ((IElementSource)this.Inner).ElementLimit();
    }

    public static string[][] GetLookupTable()
    {
        return DocumentProxyBase.LookupTable;
    }

    public virtual ProxyRecord GetElement(int index, int kind)
    {
        ProxyRecord record = ((IElementSource)this.Inner).GetElement(index, kind);
        this.Record(record, kind);
        return record;
    }

    public static DocumentProxyBase Create(IProxyTarget target, MathStyleSet styles)
    {
        return new ProxyImplementation(target, styles);
    }

    public abstract int MapIndex(int index, int offset);

    public abstract bool CanMap(int index, int offset);

    protected internal abstract void Record(ProxyRecord record, int kind);

    public abstract int NextIndex(int index);

    public abstract IntOptionBase Decode(int index, IntOptionBase option);

    public abstract IntOptionBase Encode(int index, IntOptionBase option);

    public abstract bool CanTranslate(int source, int target);
}
