/// <summary>
/// Parses the style value's text once, in the constructor, into a CssLength and stores that same
/// instance in both the primary and the secondary slot; the two getters return that object.
/// </summary>
internal sealed class KeyPairHolder : StyleValueBase
{
    private CssLength primaryKey;
    private CssLength secondaryKey;

    private KeyPairHolder(ValueCodeBase pdfPageLabelsData) : base(pdfPageLabelsData)
    {
        primaryKey = secondaryKey = CssLength.Create(GetValue());
    }

    internal static KeyPairHolder Create(ValueCodeBase pdfPageLabelsData)
    {
        return new KeyPairHolder(pdfPageLabelsData);
    }

    public CssLength GetPrimaryKey()
    {
        return primaryKey;
    }

    public CssLength GetSecondaryKey()
    {
        return secondaryKey;
    }
}
