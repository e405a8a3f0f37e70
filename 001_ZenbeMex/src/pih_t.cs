/*
 * ListDefinition4 is an immutable set of three strings: a name, a lower-cased second value and a
 * suffix. Its builders copy the name into a new instance, and its equality covers all three
 * strings. FilterSet wraps either a collection of IPositionHolder items or whatever ArgumentList
 * produces from an object or a source stream, and hands that collection out through zip.
 */
using System;

internal sealed class ListDefinition4
{
    private readonly string      name;
    private readonly string      normalizedName;
    private readonly string      suffix;

    internal ListDefinition4 ( string fileExt, string formatType, string firstPageNumbers )
    {
        this.name  = fileExt;
        // Lower-cased with the invariant culture, so two definitions that differ only in the case
        // of this value compare equal; formatType must not be null, or ToLowerInvariant throws a
        // NullReferenceException.
        this.normalizedName  = formatType.ToLowerInvariant ();
        this.suffix = firstPageNumbers;
    }

    internal ListDefinition4 ForBase ()
    {
        return this.ForBase ( string.Empty );
    }

    internal ListDefinition4 ForBase ( string firstPageNumbers )
    {
        // The argument becomes the new second value, which the constructor lower-cases, and the
        // suffix is dropped; ForExtension differs only in keeping the suffix.
        return new ListDefinition4 ( this.Name (), firstPageNumbers, string.Empty );
    }

    internal ListDefinition4 ForExtension ()
    {
        return this.ForExtension ( string.Empty );
    }

    internal ListDefinition4 ForExtension ( string firstPageNumbers )
    {
        return new ListDefinition4 ( this.Name (), firstPageNumbers, this.Suffix () );
    }

    public override bool Equals ( object obj )
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals ( this, obj ))
        {
            return true;
        }

        if (this.GetType () != obj.GetType ())
        {
            return false;
        }

        ListDefinition4 other = (ListDefinition4)obj;
        // String == compares content ordinally, so the name and suffix are case-sensitive, while
        // the second value is already lower-cased.
        return this.Name () == other.Name () && this.NormalizedName () == other.NormalizedName () && this.Suffix () == other.Suffix ();
    }

    public override int GetHashCode ()
    {
        // Folds the three hashes in a fixed order and counts null as 0, so equal instances always
        // hash alike.
        return ( ( ( -150566884 + ( Name () == null ? 0 : Name ().GetHashCode () ) ) * -1521134295 + ( NormalizedName () == null ? 0 : NormalizedName ().GetHashCode () ) ) * -1521134295 + ( Suffix () == null ? 0 : Suffix ().GetHashCode () ) );
    }

    internal bool HasNameOnly ()
    {
        // HasNameOnly and IsComplete differ only in whether StringHelper.IsValid must judge the
        // suffix invalid or valid.
        return StringHelper.IsValid ( this.Name () ) && !StringHelper.IsValid ( this.Suffix () );
    }

    internal bool IsComplete ()
    {
        return StringHelper.IsValid ( this.Name () ) && StringHelper.IsValid ( this.Suffix () );
    }

    internal string Name ()
    {
        return this.name;
    }

    internal string NormalizedName ()
    {
        return this.normalizedName;
    }

    internal string Suffix ()
    {
        return this.suffix;
    }
}

internal sealed class FilterSet : NodeBase2
{
    private readonly ArgumentList elements;

    public FilterSet(params IPositionHolder[] items)
    {
        NodeBase2[] childArray = items;
            elements = ValueCollection2.FromDescriptors(childArray);
    }

    public FilterSet(System.Collections.Generic.IEnumerable<IPositionHolder> items)
    {
        // A null sequence is rejected here instead of being passed on to ItemList5.eivr.
        if (items == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077922394));
        }

        elements = ValueCollection2.FromSequence(ItemList5.eivr(items));
    }

    public FilterSet(System.Collections.Generic.IReadOnlyCollection<IPositionHolder> items)
    {
        if (items == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077922349));
        }

        elements = ValueCollection2.FromCollection(items);
    }

    public static FilterSet FromObject (object obj)
    {
        if (obj == null)
        {
            return null;
        }
        // An existing FilterSet is returned as is, without being wrapped again.
        FilterSet instance = obj as FilterSet;
        if (instance != null)
        {
            return instance;
        }

        return new FilterSet(ArgumentList.FromObject(obj));
    }

    public static FilterSet FromSource(SourceStream source, bool isExplicit)
    {
        return new FilterSet(ArgumentList.FromStream(source, isExplicit));
    }

    public static FilterSet FromSourceDirect(SourceStream source, bool isExplicit)
    {
        return new FilterSet(ArgumentList.ReadFromStream(source, isExplicit));
    }

    public override AsnObject zip()
    {
        return elements;
    }
}
