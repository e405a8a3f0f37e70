/*
 * A sectioning node that accepts only children carrying the Flow category. It refuses to contain
 * itself or a SelfNestingElement directly. Problems come back as message text rather than
 * exceptions.
 */
using System;

internal sealed class FlowContentNode : SectioningNodeBase
{
    // Constructor for parser.
    public FlowContentNode()
    {
    }

    public override string TagName()
    {
        return StringTable.Lookup(678621041);
    }

    public override ContentCategory Categories()
    {
        return ContentCategory.Flow;
    }

    public override OptionalText2 ValidateChild<T>(T a)
    {
        // The child must have the Flow bit set. The message gets this node's and the child's tag
        // names in upper case, plus the child's categories.
        if ((a.Categories() & ContentCategory.Flow) != ContentCategory.Flow)
        {
            return new OptionalText2(string.Format(StringTable.Lookup(678594099),
                StringTable.Lookup(678621145),
                StringTable.Lookup(678621041).ToUpperInvariant(),
                a.TagName().ToUpperInvariant(),
                a.Categories()));
        }

        Type elementType = a.GetType();
        // These are exact type checks, so only these two types are refused. Returning
        // OptionalText2.Null signals that the child is accepted.
        if ((elementType == typeof(SelfNestingElement)) || (elementType == typeof(FlowContentNode)))
        {
            return new OptionalText2(string.Format(StringTable.Lookup(678621004),
                a.TagName()));
        }

        return OptionalText2.Null;
    }

    protected internal override Node2 Clone()
    {
        FlowContentNode cp = new FlowContentNode();
        DeclarationList.CopyExcept(Attributes(), cp.Attributes(), null);
        return cp;
    }
}
