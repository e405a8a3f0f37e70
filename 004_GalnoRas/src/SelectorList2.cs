/*
 * Ordered, non-empty list of ComplexSelector3 entries that also acts as a selector itself. Simple
 * selectors (IIdentifierItem) and ComplexSelector values are wrapped into ComplexSelector3 on the
 * way in, through the constructors, the factories and the Prepend and Append overloads, so the
 * list holds one element type. ToSelectorList turns any supported selector into a list, Link
 * totals the entries' PackedQuad values, and ToString joins the entries with commas.
 */
using System;
using System.Diagnostics;
internal sealed class SelectorList2:System.Collections.Generic.IEnumerable<ComplexSelector3>,System.Collections.IEnumerable,IEquatableLink,System.IEquatable<IEquatableLink>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly NonEmptyList<ComplexSelector3> selectors;
    public SelectorList2(ComplexSelector3 firstComplexSelector)
    {
        if(firstComplexSelector==null)
        {
            throw new ArgumentNullException("firstComplexSelector");
        }

        selectors=new NonEmptyList<ComplexSelector3>(firstComplexSelector);
    }

    public SelectorList2(IIdentifierItem firstSimpleSelector)
    {
        if(firstSimpleSelector==null)
        {
            throw new ArgumentNullException("firstSimpleSelector");
        }

        selectors=new NonEmptyList<ComplexSelector3>(new ComplexSelector3(new ComplexSelector(firstSimpleSelector)));
    }

    /// <summary>
    /// Starts from default(PackedQuad) and adds each entry's Link with + in list order; for entries
    /// with quads a and b the result is default + a + b.
    /// </summary>
    public PackedQuad Link()
    {
        PackedQuad result;
        result=default(PackedQuad);
        for(int i=0;i<selectors.Count;i++)
        {
            result+=selectors[i].Link();
        }

        return result;
    }

    public System.Collections.Generic.IEnumerator<ComplexSelector3> GetEnumerator()
    {
        return selectors.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public int GetCount()
    {
        return selectors.Count;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ComplexSelector3 this[int index]
    {
        get
        {
            return selectors[index];
        }

        set
        {
            // Refusing null here matches the checks in the constructors and adders, which keeps
            // null out of the list through this class.
            if(value==null)
            {
                throw new ArgumentNullException("value");
            }

            selectors[index]=value;
        }
    }

    public void PrependSelector(IIdentifierItem newFirst)
    {
        if(newFirst==null)
        {
            throw new ArgumentNullException("newFirst");
        }

        selectors.Prepend(new ComplexSelector3(new ComplexSelector(newFirst)));
    }

    public void PrependSelector(ComplexSelector newFirst)
    {
        if(newFirst==null)
        {
            throw new ArgumentNullException("newFirst");
        }

        selectors.Prepend(new ComplexSelector3(newFirst));
    }

    public void PrependSelector(ComplexSelector3 newFirst)
    {
        if(newFirst==null)
        {
            throw new ArgumentNullException("newFirst");
        }

        selectors.Prepend(newFirst);
    }

    public void PrependSelector(SelectorList2 other)
    {
        if(other==null)
        {
            throw new ArgumentNullException("other");
        }

        // All of other's entries go in at the front through one PrependList call rather than one
        // at a time.
        selectors.PrependList(other.selectors);
    }

    public void AppendSelector(IIdentifierItem newLast)
    {
        if(newLast==null)
        {
            throw new ArgumentNullException("newLast");
        }

        selectors.Append(new ComplexSelector3(new ComplexSelector(newLast)));
    }

    public void AppendSelector(ComplexSelector newLast)
    {
        if(newLast==null)
        {
            throw new ArgumentNullException("newLast");
        }

        selectors.Append(new ComplexSelector3(newLast));
    }

    public void AppendSelector(ComplexSelector3 newLast)
    {
        if(newLast==null)
        {
            throw new ArgumentNullException("newLast");
        }

        selectors.Append(newLast);
    }

    public void AppendSelector(SelectorList2 other)
    {
        if(other==null)
        {
            throw new ArgumentNullException("other");
        }

        selectors.AppendList(other.selectors);
    }

    public override string ToString()
    {
        // The builder comes from StringBuilderPool.xwu, and the overload taking the builder yields
        // the string that is returned.
        System.Text.StringBuilder builder=StringBuilderPool.xwu();
        // Index 0 is written first without a separator, so entries a, b, c print as "a, b, c".
        builder.Append(selectors[0].ToString());
        if(selectors.Count>1)
        {
            for(int i=1;i<selectors.Count;i++)
            {
                builder.Append(", ");
                builder.Append(selectors[i].ToString());
            }
        }

        return StringBuilderPool.xwu(builder);
    }

    public bool Equals(IEquatableLink other)
    {
        // Comparison is handed to a new SelectorEqualityComparer, so other may be any
        // IEquatableLink, not only a list.
        return new SelectorEqualityComparer().Equals(this,other);
    }

    public static SelectorList2 FromSimpleSelector(IIdentifierItem simpleSelector)
    {
        if(simpleSelector==null)
        {
            throw new ArgumentNullException("simpleSelector");
        }

        return new SelectorList2(new ComplexSelector3(new ComplexSelector(simpleSelector)));
    }

    public static SelectorList2 FromTypeSelector(ComplexSelector input)
    {
        if(input==null)
        {
            throw new ArgumentNullException("input");
        }

        return new SelectorList2(new ComplexSelector3(input));
    }

    public static SelectorList2 ToSelectorList(IEquatableLink selector)
    {
        if(selector==null)
        {
            return null;
        }

        // An existing list is returned as the same instance, so changes made through the result
        // affect the caller's list.
        SelectorList2 list=selector as SelectorList2;
        if(list!=null)
        {
            return list;
        }

        // IIdentifierItem is tested before ComplexSelector, so an object matching both takes the
        // simple-selector path.
        IIdentifierItem simpleSelector=selector as IIdentifierItem;
        if(simpleSelector!=null)
        {
            return FromSimpleSelector(simpleSelector);
        }

        ComplexSelector typeSelector=selector as ComplexSelector;
        if(typeSelector!=null)
        {
            return FromTypeSelector(typeSelector);
        }

        ComplexSelector3 complexSelector;
        if((complexSelector=selector as ComplexSelector3)!=null)
        {
            return new SelectorList2(complexSelector);
        }

        // Any other implementation is rejected, with its full type name in the message.
        throw new ArgumentException(string.Format("Unknown implementation of the 'ISelector' interface cannot be processed: '{0}'",selector.GetType().FullName));
    }
}
