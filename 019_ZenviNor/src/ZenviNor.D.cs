internal sealed partial class DeclarationHeader : TypedWrapper
{
    private readonly bool isStatic;

    private readonly bool isReadOnly;

    private readonly string identifier;

    private readonly DeclarationHeader.SortOrder? order;

    /// <summary>
    /// Walks the value's elements once, matching modifiers and sort keywords by reference identity
    /// against the StyleCatalog.Primitives2 singletons rather than by Equals.
    /// </summary>
    private DeclarationHeader(CodedValue value)
        : base(value)
    {
        // The value must be a NodeList; otherwise the as-cast yields null and GetEnumerator
        // throws.
        System.Collections.Generic.IEnumerator<CodedValue> enumerator = ((object)value as NodeList).GetEnumerator();

        while (enumerator.MoveNext())
        {
            value = enumerator.Current;

            if ((object)StyleCatalog.Primitives2.Static == (object)value)
            {
                isStatic = true;
                continue;
            }
            else if ((object)StyleCatalog.Primitives2.ReadOnly == (object)value)
            {
                isReadOnly = true;
                continue;
            }
            else
            {
                // Only elements with code 1 and a GetCode2 of 21 or 22 supply the identifier; if
                // several match, the last one wins, and with none it stays null.
                if (value.GetCode() != 1)
                {
                    continue;
                }

                if (((KeyedPropertyBase)value).GetCode2() != 21 && ((KeyedPropertyBase)value).GetCode2() != 22)
                {
                    continue;
                }

                identifier = ((KeyedPropertyBase)value).GetStringValue();

                // The element right after the identifier is consumed here even when it is not a
                // sort keyword, so that element is never checked as a modifier or identifier.
                if (!enumerator.MoveNext())
                {
                    continue;
                }

                value = enumerator.Current;

                if ((object)StyleCatalog.Primitives2.Ascending == (object)value)
                {
                    order = DeclarationHeader.SortOrder.Ascending;
                    continue;
                }
                else if ((object)StyleCatalog.Primitives2.Descending == (object)value)
                {
                    order = DeclarationHeader.SortOrder.Descending;
                    continue;
                }
                else
                {
                    // Order stays null when the following element is neither Ascending nor
                    // Descending.
                    continue;
                }
            }
        }
    }

    internal static DeclarationHeader Parse(CodedValue value)
    {
        return new DeclarationHeader(value);
    }

    public DeclarationHeader.SortOrder? GetOrder()
    {
        return this.order;
    }

    public string GetIdentifier()
    {
        return this.identifier;
    }

    public bool HasStaticModifier()
    {
        return this.isStatic;
    }

    public bool HasReadOnlyModifier()
    {
        return this.isReadOnly;
    }
}
