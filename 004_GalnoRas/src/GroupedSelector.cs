/// <summary>
/// Holds one or more ComplexSelector2 values that act as a comma-separated selector group. The
/// constructor turns each accepted ISelector into complex selectors: it flattens nested groups into
/// their members and wraps attribute selectors and content elements. Total sums the specificity of
/// the members, and ToString joins them with ", ". The Prepend and Append overloads apply the same
/// wrapping to the list after construction, and equality is handed to SelectorEqualityComparer2.
/// </summary>
internal sealed class GroupedSelector : System.Collections.Generic.IEnumerable<ComplexSelector2>, System.Collections.IEnumerable, ISelector, System.IEquatable<ISelector>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly PointList<ComplexSelector2> complexSelectors;

    public GroupedSelector(params ISelector[] selectors)
    {
        // A null or empty array fails at once, before any element is looked at.
        if (CollectionExtensions.IsNullOrEmpty<ISelector>(selectors))
        {
            throw new System.ArgumentException("Grouped selector must contain at least one underlying selector, but specified array is null or empty", "selectors");
        }
        foreach (ISelector selector in selectors)
        {
            // Null entries are skipped without error; only an array made entirely of nulls fails,
            // at the check after the loop.
            if (!ValueValidator.IsNull(selector))
            {
                // A nested group contributes its complex selectors, not itself, so this path does
                // not nest one group inside another.
                if (selector is GroupedSelector grouped)
                {
                    // The list is created on the first accepted selector, so while it is still
                    // null nothing has been accepted yet; the final check depends on that.
                    if (this.complexSelectors == null)
                    {
                        this.complexSelectors = new PointList<ComplexSelector2>(grouped.complexSelectors);
                    }
                    else
                    {
                        this.complexSelectors.zzq(grouped.complexSelectors);
                    }
                    continue;
                }

                if (selector is ComplexSelector2 complex)
                {
                    if (this.complexSelectors == null)
                    {
                        this.complexSelectors = new PointList<ComplexSelector2>(complex);
                    }
                    else
                    {
                        this.complexSelectors.zzp(complex);
                    }
                    continue;
                }

                // An attribute selector becomes a complex selector with that single part.
                if (selector is AttributeSelector2 attribute)
                {
                    ComplexSelector2 wrappedAttribute = new ComplexSelector2(attribute);
                    if (this.complexSelectors == null)
                    {
                        this.complexSelectors = new PointList<ComplexSelector2>(wrappedAttribute);
                    }
                    else
                    {
                        this.complexSelectors.zzp(wrappedAttribute);
                    }
                    continue;
                }

                // A content element is wrapped twice, first as an attribute selector and then as a
                // complex selector, which matches the PrependSelector and AppendSelector overloads
                // for elements.
                if (selector is ContentElement element)
                {
                    ComplexSelector2 wrappedElement = new ComplexSelector2(new AttributeSelector2(element));
                    if (this.complexSelectors == null)
                    {
                        this.complexSelectors = new PointList<ComplexSelector2>(wrappedElement);
                    }
                    else
                    {
                        this.complexSelectors.zzp(wrappedElement);
                    }
                    continue;
                }

                // Any other ISelector type stops construction, and the message names its runtime
                // type.
                throw new System.ArgumentException(string.Format("Unknown implementation of the 'ISelector' interface cannot be processed: '{0}'", selector.GetType().FullName));
            }
        }
        // Reached only when every entry in a non-empty array was null.
        if (this.complexSelectors == null)
        {
            throw new System.ArgumentException("Grouped selector must contain at least one underlying selector, but specified array contains only null values", "selectors");
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Specificity Total()
    {
        // Starts from the default Specificity and adds each member's Total, so "a, b" scores a's
        // total plus b's.
        Specificity total = default(Specificity);
        for (int i = 0; i < this.complexSelectors.Count; i++)
        {
            total += this.complexSelectors[i].Total();
        }

        return total;
    }

    public System.Collections.Generic.IEnumerator<ComplexSelector2> GetEnumerator()
    {
        return this.complexSelectors.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public int SelectorCount()
    {
        return this.complexSelectors.Count;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ComplexSelector2 this[int index]
    {
        get
        {
            return this.complexSelectors[index];
        }
        set
        {
            // Null is rejected so that no entry is null, which Total and ToString depend on when
            // they call members.
            if (value == null)
            {
                throw new System.ArgumentNullException("value");
            }
            this.complexSelectors[index] = value;
        }
    }

    public void PrependSelector(ContentElement newFirst)
    {
        if (newFirst == null)
        {
            throw new System.ArgumentNullException("newFirst");
        }
        // The element gets the same double wrapping as in the constructor before it is passed to
        // the list.
        this.complexSelectors.zzn(new ComplexSelector2(new AttributeSelector2(newFirst)));
    }

    public void PrependSelector(AttributeSelector2 newFirst)
    {
        if (newFirst == null)
        {
            throw new System.ArgumentNullException("newFirst");
        }
        this.complexSelectors.zzn(new ComplexSelector2(newFirst));
    }

    public void PrependSelector(ComplexSelector2 newFirst)
    {
        if (newFirst == null)
        {
            throw new System.ArgumentNullException("newFirst");
        }
        this.complexSelectors.zzn(newFirst);
    }

    public void PrependSelector(GroupedSelector other)
    {
        if (other == null)
        {
            throw new System.ArgumentNullException("other");
        }
        // The other group's members are passed as a list, so the groups are not nested.
        this.complexSelectors.zzo(other.complexSelectors);
    }

    public void AppendSelector(ContentElement newLast)
    {
        if (newLast == null)
        {
            throw new System.ArgumentNullException("newLast");
        }
        this.complexSelectors.zzp(new ComplexSelector2(new AttributeSelector2(newLast)));
    }

    public void AppendSelector(AttributeSelector2 newLast)
    {
        if (newLast == null)
        {
            throw new System.ArgumentNullException("newLast");
        }
        this.complexSelectors.zzp(new ComplexSelector2(newLast));
    }

    public void AppendSelector(ComplexSelector2 newLast)
    {
        if (newLast == null)
        {
            throw new System.ArgumentNullException("newLast");
        }
        this.complexSelectors.zzp(newLast);
    }

    public void AppendSelector(GroupedSelector other)
    {
        if (other == null)
        {
            throw new System.ArgumentNullException("other");
        }
        this.complexSelectors.zzq(other.complexSelectors);
    }

    public override string ToString()
    {
        System.Text.StringBuilder builder = StringBuilderPool2.Rent();
        // Index 0 is read without a count check, which relies on the constructor having stored at
        // least one selector.
        builder.Append(this.complexSelectors[0].ToString());
        // Only the later members get a leading ", "; for example, members a, b and c produce "a,
        // b, c".
        if (this.complexSelectors.Count > 1)
        {
            for (int i = 1; i < this.complexSelectors.Count; i++)
            {
                builder.Append(", ");
                builder.Append(this.complexSelectors[i].ToString());
            }
        }
        // The builder came from StringBuilderPool2.Rent, and the string result comes from
        // StringBuilderPool2.Return.
        return StringBuilderPool2.Return(builder);
    }

    public bool Equals(ISelector other)
    {
        // A new comparer is created on each call, and it receives this group and the other
        // selector.
        SelectorEqualityComparer2 comparer = new SelectorEqualityComparer2();
        return comparer.Equals(this, other);
    }
}
