/// <summary>
/// Chooses what to build from the kind code that StreamIO.azem reads from bvig. GetStore builds a
/// ListRecord, carrying listStyle and StyleCatalog.DuodenaryStyle, for kinds 13, 14, 15 and 24, and
/// throws ProtocolException2 with code 80 for any other kind. GetSource returns null for 13, 14 and
/// 24; kind 15 goes through CreateEmptyValue, which throws that same exception, as any other kind
/// does.
/// </summary>
internal sealed class ListRecordFactory : BaseCodecContext
{
    protected ListStyle listStyle;

    public ListRecordFactory(ListOwner owner, ListStyle listStyle) : base(owner)
    {
        this.listStyle = listStyle;
    }

    protected ITransformer CreateEmptyValue()
    {
        throw new ProtocolException2((byte)80);
    }

    protected CodeSpec GetDefaultSource()
    {
        return StyleCatalog.DuodenaryStyle;
    }

    public override ValueNode GetSource()
    {
        int kind = StreamIO.azem(bvig);
        switch (kind)
        {
            case 13:
            case 14:
            case 24:
                return null;
            case 15:
                return CreateEmptyValue();
            default:
                throw new ProtocolException2((byte)80);
        }
    }

    public override IDocumentSerializer GetStore()
    {
        int kind = StreamIO.azem(bvig);
        if ((kind >= 13 && kind <= 15) || kind == 24)
        {
            return CreateRecord(kind);
        }
        throw new ProtocolException2((byte)80);
    }

    protected IDocumentSerializer CreateRecord(int kind)
    {
        return new ListRecord(kind, bvia, (IBufferSource)null, listStyle, (KeyValidator)null, GetDefaultSource(), bvic, bvid, bvie);
    }
}
