/*
 * A placeholder node that belongs to no content category and returns null from As, AsLayoutNode,
 * NextLayoutNode, AsNode and NextNode. It refuses every child-changing operation shown here with
 * NotSupportedException and answers false to AllowsChildren. ValidateChild still names the two
 * child types it accepts, and Clone still produces a copy.
 */
using System;

internal sealed class UnsupportedNode : ElementNode2
{
    // Default constructor for internal parser.
    public UnsupportedNode()
    {
    }

    public override string TagName()
    {
        return StringTable.Lookup(678436425);
    }

    public override ContentCategory Categories()
    {
        return ContentCategory.None;
    }

    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.None;
    }

    public override OptionalText2 ValidateChild<T>(T a)
    {
        if (Validation.IsNull(a))
        {
            throw new ArgumentNullException(StringTable.Lookup(678597279));
        }

        // Only ScriptElement and SectioningElement pass, by exact type. Other children get a
        // message with their tag name and categories. This check does not consult AllowsChildren.
        if ((a.GetType() != typeof(ScriptElement)) && (a.GetType() != typeof(SectioningElement)))
        {
            return new OptionalText2(string.Format(StringTable.Lookup(678597268),
                a.TagName(),
                a.Categories()));
        }

        return OptionalText2.Null;
    }

    /// <summary>
    /// Returning null means Node2.AppendChild and PrependChild would skip child validation, but
    /// this class overrides both to throw.
    /// </summary>
    public override ElementNode2 As()
    {
        return null;
    }

    public override LayoutNode AsLayoutNode()
    {
        return null;
    }

    public override LayoutNode NextLayoutNode()
    {
        return null;
    }

    public override Node2 AsNode()
    {
        return null;
    }

    public override Node2 NextNode()
    {
        return null;
    }

    public override T AppendChild<T>(T a)
    {
        // The append, prepend and markup-insertion methods share one format string. Their messages
        // differ only in the three string-table arguments passed.
        throw new NotSupportedException(string.Format(StringTable.Lookup(678597242),
            StringTable.Lookup(678597207), StringTable.Lookup(678597025), StringTable.Lookup(678591424)));
    }

    public override T PrependChild<T>(T a)
    {
        throw new NotSupportedException(string.Format(StringTable.Lookup(678597242),
            StringTable.Lookup(678597043), StringTable.Lookup(678597025), StringTable.Lookup(678591443)));
    }

    public override bool AllowsChildren()
    {
        return false;
    }

    public override ElementNode2 InsertHtml(string a)
    {
        throw new NotSupportedException(string.Format(StringTable.Lookup(678597242),
            StringTable.Lookup(678597207), StringTable.Lookup(678597006), StringTable.Lookup(678591424)));
    }

    public override ElementNode2 SetInnerHtml(string a)
    {
        throw new NotSupportedException(string.Format(StringTable.Lookup(678597242),
            StringTable.Lookup(678597043), StringTable.Lookup(678597006), StringTable.Lookup(678591443)));
    }

    public override void ClearChildren()
    {
        throw new NotSupportedException(StringTable.Lookup(678597019));
    }

    public override void NormalizeChildren()
    {
        throw new NotSupportedException(StringTable.Lookup(678597112));
    }

    public override LayoutNode RemoveChild<T>(T a)
    {
        throw new NotSupportedException(StringTable.Lookup(678597084));
    }

    public override T ReplaceChild<T>(T a)
    {
        throw new NotSupportedException(StringTable.Lookup(678596969));
    }

    protected internal override Node2 Clone()
    {
        // Cloning still works: a fresh instance receives the attributes with no exclusions.
        UnsupportedNode i = new UnsupportedNode();
        DeclarationList.CopyExcept(Attributes(), i.Attributes(), null);
        return i;
    }
}
