internal sealed partial class OrdinalElement : ElementNode2, IResettable {
    /// <summary>
    /// The ordinal starts at 1, which Reset2 treats as the value that needs no attribute.
    /// </summary>
    public OrdinalElement() {
        ordinal = 1;
    }

    public short Value() {
        return ordinal;
    }

    public void Value(short value) {
        ordinal = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string TagName() {
        return StringTable.Lookup(678597987);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ContentCategory Categories() {
        return ContentCategory.None;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ContentCategory ChildCount() {
        return ContentCategory.Flow;
    }

    public void Reset2() {
        // Writes the attribute when the ordinal is not 1, or when it is 1 but an attribute already
        // exists. Ordinal 3 writes '3', ordinal 1 overwrites an existing '5' with '1', and ordinal
        // 1 with no attribute writes nothing.
        if (ordinal != 1 || ordinal == 1 && attributes.Contains(StringTable.Lookup(678437576)))
            attributes.SetValue(StringTable.Lookup(678437576), ordinal.ToString());
    }

    protected internal override Node2 Clone() {
        OrdinalElement clone = new OrdinalElement();
        clone.ordinal = ordinal;
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), new string[] { StringTable.Lookup(678437576) });
        return clone;
    }

    internal static OrdinalElement ParseFrom(DeclarationList declarations) {
        OrdinalElement element = new OrdinalElement();
        // Empty declarations return the default element with ordinal 1.
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(declarations))
            return element;
        short parsed;
        // TryParse fails on a missing value, on non-numeric text, or on a number outside the short
        // range such as 40000, and each failure leaves the ordinal at 1.
        if (short.TryParse(declarations.GetValueOf(StringTable.Lookup(678437576)), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out parsed))
            element.Value(parsed);
        // The ordinal key is left out because the value is held in the field.
        DeclarationList.CopyExcept(declarations, element.Attributes(), new string[] { StringTable.Lookup(678437576) });
        return element;
    }
}
