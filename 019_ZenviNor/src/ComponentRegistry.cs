internal abstract partial class ComponentRegistry
{
    /// <summary>
    /// Static, so one rule map is shared by every registry instance. It is built once, from the
    /// equa() result of whichever instance first calls IsAllowed.
    /// </summary>
    private static DefaultValueMap<CssProperty, IPredicate<IDrawingDocument>> rules;

    internal abstract CodedValue Resolve(CssProperty property);

    internal abstract CodedValue Resolve(CssProperty property, string value);

    internal Color2 GetRecord(CssProperty property)
    {
        // Throws InvalidCastException when Resolve returns a value that is not a
        // KeyedPropertyBase.
        return ((KeyedPropertyBase)this.Resolve(property)).GetBrush().ToArgbColor();
    }

    internal CssLength GetDescriptor(CssProperty property)
    {
        return CssLength.FromAny(this.Resolve(property));
    }

    public bool IsAllowed(CssProperty property, IDrawingDocument document)
    {
        if (rules == null)
        {
            rules = this.equa();
        }
        // A property with no entry in the map is always allowed; otherwise its predicate decides
        // for the given document.
        return !rules.HasKey(property) || rules.Get(property).Matches(document);
    }
}
