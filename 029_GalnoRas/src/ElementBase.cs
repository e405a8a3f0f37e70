/*
 * Abstract base for leaf elements in the Flow category: they report AllowsChildren as false,
 * reject every attribute change with InvalidOperationException, and accept only a fixed set of
 * child kinds in ValidateChild.
 */
using System;

internal abstract class ElementBase : ElementNode2
{
    protected ElementBase()
    {
    }

    public override ContentCategory ContentCategories
    {
        get { return ContentCategory.Flow; }
    }

    protected internal override ContentCategory ChildCount
    {
        get { return ContentCategory.None; }
    }

    /// <summary>
    /// Null throws; OptionalText2.Null means accepted, and any other result carries the rejection
    /// message. Accepted children are exactly OrdinalElement or IdentifiedElement, direct
    /// subclasses of DateTimeElement2 (deeper subclasses fail the BaseType test), or any child
    /// whose tag name matches one looked-up name.
    /// </summary>
    public override OptionalText2 ValidateChild<T>(T child)
    {
        if (Validation.IsNull(child))
        {
            throw new ArgumentNullException(StringTable.Lookup(678598010));
        }

        Type childType = child.GetType();
        if (childType != typeof(OrdinalElement)
            && childType.BaseType != typeof(DateTimeElement2)
            && childType != typeof(IdentifiedElement)
            && child.TagName != StringTable.Lookup(678599124))
        {
            ContentCategory categories = ((Node2)(object)child).ContentCategories;
            return new OptionalText2(string.Format(StringTable.Lookup(678598007), TagName.ToUpperInvariant(), child.TagName.ToUpperInvariant(), categories));
        }

        return OptionalText2.Null;
    }

    public override bool AllowsChildren
    {
        get { return false; }
    }

    public override ElementNode2 ApplyAttribute(string name)
    {
        throw new InvalidOperationException(string.Format(StringTable.Lookup(678597638), TagName));
    }

    public override ElementNode2 RemoveAttribute(string name)
    {
        throw new InvalidOperationException(string.Format(StringTable.Lookup(678620074), TagName));
    }
}
