/// <summary>
/// Represents an interactive element with a target, a kind and a title.
/// </summary>
internal sealed partial class InteractiveElement : ElementNode2, IResettable, IMatchable
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InteractiveElement"/> class.
    /// </summary>
    public InteractiveElement()
    {
        // KeywordZero means no kind. Reset2 writes the kind attribute only when the kind differs
        // from it or the attribute already exists.
        this.kind = StyleKeyword.KeywordZero;
    }

    /// <summary>
    /// Gets the target.
    /// </summary>
    public string Target()
    {
        return this.target;
    }

    /// <summary>
    /// Sets the target; a blank value clears it.
    /// </summary>
    public void Target(string value)
    {
        // Blank becomes null, so Reset2 removes the target attribute instead of writing a blank
        // value.
        if (TextFlow.IsNullOrBlank(value))
        {
            this.target = (string) null;
        }
        else
        {
            this.target = value;
        }
    }

    /// <summary>
    /// Gets the kind of the current element.
    /// </summary>
    public StyleKeyword Kind()
    {
        return this.kind;
    }

    /// <summary>
    /// Sets the kind of the current element.
    /// </summary>
    public void Kind(StyleKeyword value)
    {
        this.kind = value;
    }

    /// <summary>
    /// Gets the title of the current element.
    /// </summary>
    public string Title()
    {
        // Title has no field; it lives in the attribute list and is read and written through
        // GetOrderView.
        return this.attributeList.GetOrderView().GetText(false);
    }

    /// <summary>
    /// Sets the title of the current element; null removes it.
    /// </summary>
    public void Title(string value)
    {
        // Only null removes the attribute; an empty string is still written through the order
        // view.
        if (value == null)
        {
            this.attributeList.Remove(StringTable.Lookup(678436873));
        }
        else
        {
            this.attributeList.GetOrderView().SetText(value);
        }
    }

    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678594322);
    }

    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        bool flag;
        // The element is phrasing only while every child is phrasing, and an element with no
        // children counts as phrasing. For example, two phrasing children plus one flow-only child
        // give Flow | Interactive.
        if (this.ChildNodeCount() == 0)
        {
            flag = true;
        }
        else
        {
            flag = true;
            using (System.Collections.Generic.IEnumerator<Node2> enumerator = this.ChildNodes().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    if ((enumerator.Current.ContentCategories() & ContentCategory.Phrasing) != ContentCategory.Phrasing)
                    {
                        flag = false;
                        break;
                    }
                }
            }
        }
        if (!flag)
            return ContentCategory.Flow | ContentCategory.Interactive;
        return ContentCategory.Flow | ContentCategory.Phrasing | ContentCategory.Interactive;
    }

    /// <summary>
    /// Gets a value that defines allowed child elements of the current element.
    /// </summary>
    protected internal override ContentCategory ChildCount()
    {
        // None here; the children allowed are decided entirely in ValidateChild.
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
        // Order matters. Direct subclasses of DateTimeElement2 are accepted before the interactive
        // check, so they pass even if they report Interactive.
        if (Validation.IsNull((object) child))
            throw new System.ArgumentNullException(StringTable.Lookup(678594410));
        // BaseType is compared exactly, so DateTimeElement2 itself and deeper descendants fall
        // through to the checks below.
        if ((object) child.GetType().BaseType == (object) typeof (DateTimeElement2))
            return OptionalText2.Null;
        // Nesting the same type gets its own message before the general interactive check.
        if ((object) child.GetType() == (object) this.GetType())
            return new OptionalText2(StringTable.Lookup(678594407));
        if ((((Node2) (object) child).ContentCategories() & ContentCategory.Interactive) == ContentCategory.Interactive)
            return new OptionalText2(string.Format(StringTable.Lookup(678594187), (object) child.TagName().ToUpperInvariant(), (object) ((Node2) (object) child).ContentCategories(), (object) StringTable.Lookup(678594322)));
        // A child is refused only when it has neither Phrasing nor Flow, for example a
        // metadata-only or None child.
        if ((((Node2) (object) child).ContentCategories() & ContentCategory.Phrasing) != ContentCategory.Phrasing && (((Node2) (object) child).ContentCategories() & ContentCategory.Flow) != ContentCategory.Flow)
            return new OptionalText2(string.Format(StringTable.Lookup(678594099), new object[4]
            {
                (object) StringTable.Lookup(678593957),
                (object) StringTable.Lookup(678511269),
                (object) child.TagName().ToUpperInvariant(),
                (object) ((Node2) (object) child).ContentCategories()
            }));
        return OptionalText2.Null;
    }

    /// <summary>
    /// Writes the target and the kind to the attribute list.
    /// </summary>
    public void Reset2()
    {
        // Target and kind live in fields, and this pushes them to the attributes. A null target
        // removes the attribute so a stale value does not stay.
        if (this.target != null)
            this.attributeList.SetValue(StringTable.Lookup(678593922), this.target);
        else
            this.attributeList.Remove(StringTable.Lookup(678593922));
        // A default kind is never added. An existing attribute is still overwritten, so a kind set
        // back to KeywordZero replaces the old value.
        if (this.kind != StyleKeyword.KeywordZero || this.attributeList.Contains(StringTable.Lookup(678606416)))
            this.attributeList.ReplaceOrAdd((ICssNode) this.kind);
    }

    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var clone = new InteractiveElement();
        // The fields are copied directly and their two attributes are excluded below, so the
        // clone's Reset2 writes them from the fields.
        clone.target = this.target;
        clone.kind = this.kind;
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), StringTable.Lookup(678593922), StringTable.Lookup(678606416));
        return (Node2) clone;
    }

    /// <summary>
    /// Determines whether the specified node is equal to this instance.
    /// </summary>
    /// <param name="obj">The node to compare with this instance.</param>
    public bool Matches(LayoutNode obj)
    {
        InteractiveElement other = obj as InteractiveElement;
        // A non-InteractiveElement gives null, and Equals treats null as not equal.
        return this.Equals(other);
    }

    /// <summary>
    /// Determines whether the specified element is equal to this instance.
    /// </summary>
    /// <param name="other">The element to compare with this instance.</param>
    public bool Equals(InteractiveElement other)
    {
        if (other == null)
            return false;
        if ((object) other == (object) this)
            return true;
        // Target and title compare case-insensitively, and kind uses its own Equals. The remaining
        // attributes must match apart from four names, which include the target, kind and title
        // keys.
        if (!(!string.Equals(this.target, other.target, System.StringComparison.OrdinalIgnoreCase) || !this.kind.Equals(other.kind) ? false : string.Equals(this.Title(), other.Title(), System.StringComparison.OrdinalIgnoreCase)))
            return false;
        return DeclarationList.AreEqualExcept(this.attributeList, other.attributeList, StringTable.Lookup(678593922), StringTable.Lookup(678606416), StringTable.Lookup(678436864), StringTable.Lookup(678436873));
    }

    internal static InteractiveElement FromAttributes(DeclarationList xml)
    {
        var element = new InteractiveElement();
        // An empty list gives the defaults: no target and KeywordZero.
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(xml))
            return element;
        string str = xml.GetValueOf(StringTable.Lookup(678593922));
        // A blank target stays unset, as in the setter.
        if (!TextFlow.IsNullOrBlank(str))
            element.target = str;
        // When parsing yields no value, the kind falls back to KeywordZero.
        StyleKeyword? nullable = StyleKeyword.ParseKeyword(xml.GetValueOf(StringTable.Lookup(678606416)));
        StyleKeyword keyword = nullable.HasValue ? nullable.GetValueOrDefault() : StyleKeyword.KeywordZero;
        element.kind = keyword;
        // Target and kind are held only in the fields. All other attributes are copied as they
        // are.
        DeclarationList.CopyExcept(xml, element.Attributes(), StringTable.Lookup(678593922), StringTable.Lookup(678606416));
        return element;
    }
}
