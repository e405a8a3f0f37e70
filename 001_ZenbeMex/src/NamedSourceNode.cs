/// <summary>
/// Wraps a PropertyBag5 as an attribute. WriteTo emits ezrz() with DisplayName, which is taken from
/// source.fbea().fbeb(), and does so only when source.fbee() is nonzero.
/// </summary>
internal sealed class NamedSourceNode : Attribute3
{
    private readonly PropertyBag5 source;

    internal NamedSourceNode(PropertyBag5 source)
        : base(StringTable2.Lookup(-2076937115))
    {
        this.source = source;
    }

    internal override void WriteTo(HtmlStreamWriter writer)
    {
        if (source.fbee() != 0)
        {
            writer.WriteAttribute(ezrz(), DisplayName);
        }
    }

    internal PropertyBag5 GetSource()
    {
        return source;
    }

    internal override string DisplayName
    {
        get
        {
            return source.fbea().fbeb();
        }
    }
}
