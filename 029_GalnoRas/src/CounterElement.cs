/// <summary>
/// Represents an element with an ordinal that accepts table cells.
/// </summary>
internal sealed partial class CounterElement : ElementNode2, IResettable
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CounterElement"/> class.
    /// </summary>
    public CounterElement()
    {
        // The default ordinal is 1, and Reset2 leaves the attribute out while it stays 1.
        this.ordinal = (byte) 1;
    }

    /// <summary>
    /// Gets the ordinal.
    /// </summary>
    public byte Ordinal()
    {
        return this.ordinal;
    }

    /// <summary>
    /// Sets the ordinal; zero is not allowed.
    /// </summary>
    public void Ordinal(byte value)
    {
        // Zero is refused, so the ordinal always lies in 1..255.
        if ((int) value == 0)
            throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678617922), (object) value, StringTable.Lookup(678617861));
        this.ordinal = value;
    }

    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678617951);
    }
    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        return ContentCategory.None;
    }
    /// <summary>
    /// Gets a value that defines allowed child elements of the current element.
    /// </summary>
    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.None;
    }
    /// <summary>
    /// Validates the specified <paramref name="child"/> to be a valid child of the current element.
    /// </summary>
    /// <typeparam name="T">Type of specified node.</typeparam>
    /// <param name="child">Child node to validate.</param>
    /// <returns>Validation result.</returns>
    public override OptionalText2 ValidateChild<T>(T child)
    {
        if (Validation.IsNull((object) child))
            throw new System.ArgumentNullException(StringTable.Lookup(678617768));
        // Children are accepted only while the ordinal is 1. With any other value every child is
        // refused, whatever its type.
        if ((int) this.Ordinal() != 1)
            return new OptionalText2(string.Format(StringTable.Lookup(678617765), (object) this.Ordinal(), (object) child.TagName()));
        // Matched by exact runtime type, so a subclass of TableCellElement is refused.
        if (child.GetType() != typeof (TableCellElement))
            return new OptionalText2(string.Format(StringTable.Lookup(678617656), (object) child.TagName(), (object) ((Node2) (object) child).ContentCategories()));
        return OptionalText2.Null;
    }

    /// <summary>
    /// Writes the ordinal to the attribute list.
    /// </summary>
    public void Reset2()
    {
        // Because zero is barred, "<= 1" here means exactly 1. Ordinal 1 with no existing
        // attribute writes nothing; 3 writes "3".
        if ((int) this.ordinal <= 1 && !this.attributeList.Contains(StringTable.Lookup(678447870)))
            return;
        this.attributeList.SetValue(StringTable.Lookup(678447870), this.ordinal.ToString());
    }

    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        // Copies only the ordinal, not the attribute list.
        return (Node2) new CounterElement()
        {
            ordinal = this.ordinal
        };
    }

    internal static CounterElement FromAttributes(DeclarationList xml)
    {
        var element = new CounterElement();
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(xml))
            return element;
        byte num;
        // Whitespace around the number is allowed and the invariant culture is used. "0",
        // non-numeric text or values outside 0..255 such as "300" keep the default of 1.
        if (byte.TryParse(xml.GetValueOf(StringTable.Lookup(678447870)), System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, (System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, out num) && (int) num > 0)
            element.ordinal = num;
        return element;
    }
}
