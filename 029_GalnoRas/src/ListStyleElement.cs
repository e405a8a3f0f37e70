internal sealed partial class ListStyleElement : ElementNode2, IResettable {
    public ListStyleElement() {
    }

    /// <summary>
    /// A styleCode of 1 maps to Fixed and 2 maps to Inherited; any other value gives Auto.
    /// </summary>
    public DisplayMode Style() {
        switch (styleCode) {
            case 1:
                return DisplayMode.Fixed;
            case 2:
                return DisplayMode.Inherited;
            default:
                return DisplayMode.Auto;
        }
    }

    /// <summary>
    /// Stores the enum's numeric value as a byte, which Style() reads back through the 1/2 mapping
    /// above.
    /// </summary>
    public void Style(DisplayMode value) {
        styleCode = (byte)value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678593569);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategory Categories() {
        return ContentCategory.Flow | ContentCategory.Phrasing;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategory ChildCount() {
        return ContentCategory.Phrasing;
    }

    /// <summary>
    /// Syncs the attributes from styleCode. A non-Auto style is written with ReplaceOrAdd, while
    /// Auto removes the keyed attribute if it is present, so no stale value remains.
    /// </summary>
    public void Reset2() {
        if (Style() != DisplayMode.Auto)
            attributes.ReplaceOrAdd(Style());
        else if (attributes.Contains(StringTable.Lookup(678606542)))
            attributes.Remove(StringTable.Lookup(678606542));
    }

    /// <summary>
    /// The style key is left out of the copied attributes, and the clone carries the style in
    /// styleCode instead.
    /// </summary>
    protected internal override Node2 Clone() {
        ListStyleElement clone = new ListStyleElement();
        clone.styleCode = styleCode;
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), new string[] { StringTable.Lookup(678606542) });
        return clone;
    }

    /// <summary>
    /// Null declarations give a default element whose style is Auto. A keyword that TryParseKeyword
    /// rejects also leaves the style at Auto. The style key is then left out of the copied
    /// attributes, so the style is held only in styleCode.
    /// </summary>
    internal static ListStyleElement ParseFrom(DeclarationList declarations) {
        ListStyleElement element = new ListStyleElement();
        if (declarations == null)
            return element;
        string text = declarations.GetValueOf(StringTable.Lookup(678606542));
        if (text != null) {
            System.Nullable<DisplayMode> parsed = DisplayMode.TryParseKeyword(text);
            if (parsed != null)
                element.Style(parsed.HasValue ? parsed.Value : default(DisplayMode));
        }
        DeclarationList.CopyExcept(declarations, element.Attributes(), new string[] { StringTable.Lookup(678606542) });
        return element;
    }
}
