/*
 * Abstract base for elements without content categories that allow no children and reject any
 * attribute change with InvalidOperationException.
 */
using System;

internal abstract class ObjectNodeBase : ElementNode2
{
    protected ObjectNodeBase()
    {
    }

    public override ContentCategory ContentCategories
    {
        get { return ContentCategory.None; }
    }

    protected internal override ContentCategory ChildCount
    {
        get { return ContentCategory.None; }
    }

    /// <summary>
    /// Null throws; OptionalText2.Null means accepted. Only children whose type is exactly
    /// ChildElementContainer, or whose base type is exactly DateTimeElement2, pass. Others get a
    /// message built from both tag names as they are.
    /// </summary>
    public override OptionalText2 ValidateChild<T>(T child)
    {
        if (Validation.IsNull(child))
        {
            throw new ArgumentNullException(StringTable.Lookup(678617506));
        }

        if (child.GetType() != typeof(ChildElementContainer) && child.GetType().BaseType != typeof(DateTimeElement2))
        {
            return new OptionalText2(string.Format(StringTable.Lookup(678617535), TagName, child.TagName));
        }

        return OptionalText2.Null;
    }

    public override bool AllowsChildren
    {
        get { return false; }
    }

    public override ElementNode2 ApplyAttribute(string name)
    {
        throw new InvalidOperationException(string.Format(StringTable.Lookup(678617557), TagName));
    }

    public override ElementNode2 RemoveAttribute(string name)
    {
        throw new InvalidOperationException(string.Format(StringTable.Lookup(678617458), TagName));
    }
}
