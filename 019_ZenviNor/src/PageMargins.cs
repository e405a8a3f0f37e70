/// <summary>
/// Reads the four page margins from a StyleResolver taken from the resource table; the cast throws
/// InvalidCastException if the table holds another type. Each lookup maps the CSS property to the
/// resolver's index and asks for the root computed value under a name. That name is either the
/// stored root name, which is null when the static Create builds the object, or the name passed in.
/// The instance Create ignores the current object and builds a new one.
/// </summary>
internal sealed class PageMargins : ComponentRegistry
{
    private readonly StyleResolver resolver;

    private readonly string rootName;

    private IResourceTable resources;

    private PageMargins(IResourceTable table, string name = null)
    {
        resources = table;
        rootName = name;
        resolver = (StyleResolver)(object)table.GetResources();
    }

    internal static PageMargins Create(IResourceTable table)
    {
        return new PageMargins(table);
    }

    internal PageMargins Create(IResourceTable table, string name)
    {
        return new PageMargins(table, name);
    }

    internal override CodedValue Resolve(CssProperty property)
    {
        int index = resolver.GetPropertyIndex(property);
        return resolver.GetRootComputedValue(rootName, index);
    }

    internal override CodedValue Resolve(CssProperty property, string name)
    {
        int index = resolver.GetPropertyIndex(property);
        return resolver.GetRootComputedValue(name, index);
    }

    public HandleHolder GetMarginTop()
    {
        return HandleHolder.Create(Resolve(CssProperty.MarginTop));
    }

    public HandleHolder GetMarginRight()
    {
        return HandleHolder.Create(Resolve(CssProperty.MarginRight));
    }

    public HandleHolder GetMarginBottom()
    {
        return HandleHolder.Create(Resolve(CssProperty.MarginBottom));
    }

    public HandleHolder GetMarginLeft()
    {
        return HandleHolder.Create(Resolve(CssProperty.MarginLeft));
    }
}
