/// <summary>
/// Holds a lookup key, a font file and an element context given at construction, plus a parent link
/// set later through SetParent. Create and CreateAt both return the lookup key's GetScope result,
/// and CreateAt ignores its index. GetDefaultValue returns default(DefaultResult). The getter names
/// cross over: GetKey returns the element context, GetContext returns the font file, and GetBuilder
/// returns the lookup key.
/// </summary>
internal class ElementFactory4
{
    private readonly LookupKey lookupKey;
    private readonly ElementContext elementContext;
    private ElementFactory4 parent;
    private readonly FontFile5 fontFile;

    public ElementFactory4(LookupKey lookupKey, FontFile5 fontFile, ElementContext elementContext)
    {
        this.lookupKey = lookupKey;
        this.elementContext = elementContext;
        this.fontFile = fontFile;
    }

    public virtual StreamSource3 Create()
    {
        return this.lookupKey.GetScope();
    }

    public virtual StreamSource3 CreateAt(int index)
    {
        return this.lookupKey.GetScope();
    }

    public ElementContext GetKey()
    {
        return this.elementContext;
    }

    public FontFile5 GetContext()
    {
        return this.fontFile;
    }

    internal ElementFactory4 GetParent()
    {
        return this.parent;
    }

    internal void SetParent(ElementFactory4 value)
    {
        this.parent = value;
    }

    internal LookupKey GetBuilder()
    {
        return this.lookupKey;
    }

    public virtual DefaultResult GetDefaultValue()
    {
        return default(DefaultResult);
    }
}
