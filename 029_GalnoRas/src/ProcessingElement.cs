/*
 * An interactive, form-associated element in the Flow and Phrasing categories that reports no
 * ChildCount categories and answers false to AllowsChildren. Both markup-insertion methods throw
 * InvalidOperationException with the same message.
 */
using System;

internal sealed class ProcessingElement : ElementNode2
{
    // Constructor for parser.
    public ProcessingElement()
    {
    }

    public override string TagName()
    {
        return StringTable.Lookup(678620318);
    }

    public override ContentCategory Categories()
    {
        return ContentCategory.Flow | ContentCategory.Phrasing | ContentCategory.Interactive | ContentCategory.FormAssociated;
    }

    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.None;
    }

    public override OptionalText2 ValidateChild<T>(T a)
    {
        // A null child is a caller error and throws, unlike a child of the wrong type, which only
        // yields a message.
        if (Validation.IsNull(a))
        {
            throw new ArgumentNullException(StringTable.Lookup(678620393));
        }

        Type aType = a.GetType();
        // Only CommentNode and NamedToggleElement pass, by exact type. Any other child gets a
        // message naming its tag and its runtime type name.
        if ((aType != typeof(CommentNode)) && (aType != typeof(NamedToggleElement)))
        {
            return new OptionalText2(string.Format(StringTable.Lookup(678620390),
                a.TagName(), aType.Name));
        }

        return OptionalText2.Null;
    }

    public override bool AllowsChildren()
    {
        return false;
    }

    public override ElementNode2 InsertHtml(string a)
    {
        throw new InvalidOperationException(StringTable.Lookup(678620257));
    }

    public override ElementNode2 SetInnerHtml(string a)
    {
        throw new InvalidOperationException(StringTable.Lookup(678620257));
    }

    protected internal override Node2 Clone()
    {
        ProcessingElement t = new ProcessingElement();
        DeclarationList.CopyExcept(Attributes(), t.Attributes(), null);
        return t;
    }
}
