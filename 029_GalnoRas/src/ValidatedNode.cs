/*
 * Element in the Metadata, Flow and Phrasing categories whose ValidateChild refuses a child of its
 * own type and any child having neither Flow nor Phrasing.
 */
using System;

internal sealed class ValidatedNode : ElementNode2
{
    public ValidatedNode()
    {
    }

    public override string TagName
    {
        get { return StringTable.Lookup(678620126); }
    }

    public override ContentCategory ContentCategories
    {
        get { return ContentCategory.Metadata | ContentCategory.Flow | ContentCategory.Phrasing; }
    }

    protected internal override ContentCategory ChildCount
    {
        get { return ContentCategory.None; }
    }

    /// <summary>
    /// Null throws. A child of this exact type is rejected first. Otherwise the child needs
    /// Phrasing or Flow in its categories: Flow with Sectioning passes, while Metadata alone is
    /// rejected with a message naming the child's upper-case tag and its categories.
    /// OptionalText2.Null means accepted.
    /// </summary>
    public override OptionalText2 ValidateChild<T>(T child)
    {
        if (Validation.IsNull(child))
        {
            throw new ArgumentNullException(StringTable.Lookup(678619951));
        }

        if (child.GetType() == GetType())
        {
            return new OptionalText2(StringTable.Lookup(678619940));
        }

        ContentCategory categories = ((Node2)(object)child).ContentCategories;
        if ((categories & ContentCategory.Phrasing) != ContentCategory.Phrasing
            && (categories & ContentCategory.Flow) != ContentCategory.Flow)
        {
            return new OptionalText2(string.Format(
                StringTable.Lookup(678594099),
                StringTable.Lookup(678620008),
                StringTable.Lookup(678620126),
                child.TagName.ToUpperInvariant(),
                categories));
        }

        return OptionalText2.Null;
    }

    protected internal override Node2 Clone()
    {
        ValidatedNode copy = new ValidatedNode();
        DeclarationList.CopyExcept(Attributes(), copy.Attributes(), null);
        return copy;
    }
}
