/// <summary>
/// Represents an embedded element with a width, a height, content and a label that cannot have children.
/// </summary>
internal sealed partial class DimensionedElement : ElementNode2, IResettable
{
    /// <summary>
    /// Initializes the element.
    /// </summary>
    public DimensionedElement()
    {
        // The defaults are 300 by 150. Reset2 compares against the same constants, so both places
        // must change together.
        this.width = (ushort) 300;
        this.height = (ushort) 150;
        // The label always has a value; a blank label restores this default.
        this.label = StringTable.Lookup(678596809);
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    public ushort Width()
    {
        return this.width;
    }
    /// <summary>
    /// Sets the width.
    /// </summary>
    public void Width(ushort value)
    {
        this.width = value;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    public ushort Height()
    {
        return this.height;
    }

    /// <summary>
    /// Sets the height.
    /// </summary>
    public void Height(ushort value)
    {
        this.height = value;
    }

    /// <summary>
    /// Gets the content.
    /// </summary>
    public string Content()
    {
        return this.content;
    }

    /// <summary>
    /// Sets the content; a blank value clears it.
    /// </summary>
    public void Content(string value)
    {
        // Blank becomes null, so Reset2 writes no new content attribute.
        if (TextFlow.IsNullOrBlank(value))
        {
            this.content = (string) null;
        }
        else
        {
            this.content = value;
        }
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    public string Label()
    {
        return this.label;
    }

    /// <summary>
    /// Sets the label; a blank value restores the default.
    /// </summary>
    public void Label(string value)
    {
        if (TextFlow.IsNullOrBlank(value))
            this.label = StringTable.Lookup(678596809);
        else
            this.label = value;
    }

    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678596831);
    }
    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        // This includes Interactive, so InteractiveElement refuses it as a child.
        return ContentCategory.Flow | ContentCategory.Phrasing | ContentCategory.Embedded | ContentCategory.Interactive;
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
        // Every child is refused, whatever its type.
        return new OptionalText2(string.Format(StringTable.Lookup(678596650), (object) child.TagName()));
    }

    /// <summary>
    /// Writes the label, the content and the dimensions to the attribute list.
    /// </summary>
    public void Reset2()
    {
        // The label is always written, since it is never blank.
        this.attributeList.SetValue(StringTable.Lookup(678540669), this.label);
        // Content is written when non-blank, or when the attribute already exists, so cleared
        // content replaces an old value.
        if (!TextFlow.IsNullOrBlank(this.content) || this.attributeList.Contains(StringTable.Lookup(678436864)))
            this.attributeList.SetValue(StringTable.Lookup(678436864), this.content);
        // Width 300 with no existing attribute writes nothing; width 640 writes "640".
        if ((int) this.width != 300 || this.attributeList.Contains(StringTable.Lookup(678504276)))
            this.attributeList.SetValue(StringTable.Lookup(678504276), this.width.ToString());
        // The height follows the same rule as the width, against its default of 150.
        if ((int) this.height == 150 && !this.attributeList.Contains(StringTable.Lookup(678502550)))
            return;
        this.attributeList.SetValue(StringTable.Lookup(678502550), this.height.ToString());
    }
    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var clone = new DimensionedElement();
        clone.label = this.label;
        clone.content = this.content;
        clone.width = this.width;
        clone.height = this.height;
        // The four attributes backed by fields are excluded, so the clone's Reset2 writes them
        // from the copied fields.
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), StringTable.Lookup(678540669), StringTable.Lookup(678436864), StringTable.Lookup(678504276), StringTable.Lookup(678502550));
        return (Node2) clone;
    }

    /// <summary>
    /// Child access is closed. Queries report no children, and indexed or mutating calls throw
    /// InvalidOperationException.
    /// </summary>
    public override bool HasChildNodes()
    {
        return false;
    }
    public override int ChildElementCount()
    {
        return 0;
    }
    public override LayoutNode FirstChild()
    {
        return (LayoutNode) null;
    }
    public override LayoutNode LastChild()
    {
        return (LayoutNode) null;
    }
    public override TChild ChildAt<TChild>(int index)
    {
        throw new System.InvalidOperationException(StringTable.Lookup(678596673));
    }

    public override void InsertChild<T>(T child)
    {
        throw new System.InvalidOperationException(StringTable.Lookup(678596673));
    }
    public override void RemoveChild<T>(T child)
    {
        throw new System.InvalidOperationException(StringTable.Lookup(678596673));
    }
    public override T AppendChild2<T>(T child)
    {
        throw new System.InvalidOperationException(StringTable.Lookup(678596673));
    }
    public override T PrependChild<T>(T child)
    {
        throw new System.InvalidOperationException(StringTable.Lookup(678596673));
    }
    public override bool AllowsChildren()
    {
        return false;
    }
    public override ElementNode2 GetChild(string value)
    {
        throw new System.InvalidOperationException(StringTable.Lookup(678596673));
    }
    public override ElementNode2 SetChild(string value)
    {
        throw new System.InvalidOperationException(StringTable.Lookup(678596673));
    }
    public override string SerializeChildren(RenderOptions options)
    {
        throw new System.InvalidOperationException(StringTable.Lookup(678596673));
    }
    public override T ReplaceChild<T>(T child)
    {
        throw new System.InvalidOperationException(StringTable.Lookup(678596673));
    }

    internal static DimensionedElement FromAttributes(DeclarationList xml)
    {
        var element = new DimensionedElement();
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(xml))
            return element;
        string str1 = xml.GetValueOf(StringTable.Lookup(678540669));
        // Only null is skipped here; a blank label goes through the setter and restores the
        // default.
        if (str1 != null)
            element.Label(str1);
        string str2 = xml.GetValueOf(StringTable.Lookup(678436864));
        // Blank content goes through the setter and is cleared to null.
        if (str2 != null)
            element.Content(str2);
        ushort result1;
        // Invalid or out-of-range text such as "-1" or "70000" keeps the default of 300. Zero is
        // inside the ushort range, so it is accepted.
        if (ushort.TryParse(xml.GetValueOf(StringTable.Lookup(678504276)), System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, (System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, out result1))
        {
            element.Width(result1);
        }

        ushort result2;
        if (ushort.TryParse(xml.GetValueOf(StringTable.Lookup(678502550)), System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, (System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, out result2))
            element.Height(result2);
        // The four backed attributes are held only in the fields; all others are copied.
        DeclarationList.CopyExcept(xml, element.Attributes(), StringTable.Lookup(678540669), StringTable.Lookup(678436864), StringTable.Lookup(678504276), StringTable.Lookup(678502550));
        return element;
    }
}
