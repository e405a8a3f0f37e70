/*
 * Splits the paragraphs from dmar() into runs of consecutive paragraphs that get the same
 * HasHeaderFooter answer from the section writer.
 */
using System.Collections.Generic;
using ZenbeMex.Saving;
using ZenbeMex;
internal sealed class ItemGrouper : LayoutBase5
{
    internal ItemGrouper(ISectionWriter isAuthorFilter)
    {
        sectionWriter = isAuthorFilter;
    }
    protected override IReadOnlyCollection<ParagraphBoundsGroup> GroupItems()
    {
        var accGroup = new ParagraphBoundsGroup();
        var groups = new List<ParagraphBoundsGroup> { accGroup };

        bool? isAccept = null;
        foreach (Paragraph2 obj in dmar())
        {
            var bit = sectionWriter.HasHeaderFooter(obj);
            // A new group starts whenever the answer flips: answers true, true, false, true give
            // groups of 2, 1 and 1. With no paragraphs, one empty group is returned.
            if (isAccept == null)
                isAccept = bit;
            else if (isAccept != bit)
            {
                accGroup = new ParagraphBoundsGroup();
                groups.Add(accGroup);
                isAccept = bit;
            }

            accGroup.dxup(obj);
        }

        return groups;
    }
    private readonly ISectionWriter sectionWriter;
}
