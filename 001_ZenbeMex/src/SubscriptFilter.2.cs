/// <summary>
/// Marks text as subscript when property 210 of an IPropertyStore holds FontEmphasis.Subscript,
/// treating a null store or a missing value as not subscript. epmh takes the constructor's result,
/// aioq rechecks any store, and aior and aios return fixed ggp.blia strings.
/// </summary>
internal sealed class SubscriptFilter : vqs
{
    internal SubscriptFilter(LineBuffer buffer, IPropertyStore properties)
        : base(buffer)
    {
        epmh = IsSubscript(properties);
    }

    protected override bool aioq(IPropertyStore properties)
    {
        return IsSubscript(properties);
    }

    static bool IsSubscript(IPropertyStore properties)
    {
        if (properties == null)
            return false;

        object value = properties.GetValue(210);

        return value != null && (FontEmphasis)value == FontEmphasis.Subscript;
    }

    protected override string aior()
    {
        return ggp.blia(-2076252114);
    }

    protected override string aios()
    {
        return ggp.blia(-2076252070);
    }
}
