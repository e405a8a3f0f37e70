/*
 * A layout context of kind RunProperties over a group of paragraphs. The constructor finds the
 * first Paragraph2 child that starts with a section and records its first section's stage, or 0 if
 * no child qualifies. CopyForRender merges the sections of every paragraph before building a node
 * from the group, start and end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class RunPropertyLocator : LayoutContext8
{
    public RunPropertyLocator(ParagraphBoundsGroup group) : base(group)
    {
        locatedStage = 0;
        foreach (Paragraph2 item in group.GetChildren().OfType<Paragraph2>())
        {
            if (item.StartsWithSection())
            {
                locatedStage = item.FirstSection().GetProperties().GetStage();
                break;
            }
        }
    }

    public OpaqueStage GetLocated()
    {
        return locatedStage;
    }

    [SpecialName]
    public override LayoutKind GetKind()
    {
        return LayoutKind.RunProperties;
    }

    /// <summary>
    /// This changes the group's paragraphs in place before the node is built, so later calls see
    /// the merged sections.
    /// </summary>
    public TypeTagNode CopyForRender()
    {
        for (int i = 0; i < GetGroup().GetChildren().Count; i++)
        {
            if (GetGroup().GetChildren()[i] is Paragraph2 paragraph)
                paragraph.MergeSections();
        }

        TypeTagNode node = new TypeTagNode(GetGroup());
        node.Add(GetStart());
        node.Add(GetEnd());
        return node;
    }

    /// <summary>
    /// Uses the same test as the constructor and returns a new list in child order on each call.
    /// </summary>
    public IEnumerable<Paragraph2> GetMatchingItems()
    {
        List<Paragraph2> list = new List<Paragraph2>();
        foreach (Paragraph2 item in GetGroup().GetChildren().OfType<Paragraph2>())
        {
            if (item.StartsWithSection())
                list.Add(item);
        }

        return list;
    }

    private readonly OpaqueStage locatedStage;
}
