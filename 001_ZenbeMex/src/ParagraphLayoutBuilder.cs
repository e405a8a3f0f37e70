/*
 * Splits a chain of paragraphs into groups, each built around one main paragraph. Attached
 * paragraphs before the main count as leading and those after it as trailing. GroupParagraphs is
 * called repeatedly, each time with the group it returned last. The new group takes that group's
 * trailing attached paragraphs, and their height, as its own leading ones. Heights come from the
 * ParagraphLayout given to the constructor, and spacing comes from Metrics. A group ends at the
 * next unattached paragraph, except that two closely spaced, joinable unattached paragraphs
 * followed by an attached one stay in one group.
 */
using System.Collections.Generic;

internal sealed partial class ParagraphLayoutBuilder
{
    private readonly ParagraphLayout layout;

    internal ParagraphLayoutBuilder(ParagraphLayout filter) { layout = filter; }

    /// <summary>
    /// Returns null when paragraph is null. Otherwise it walks forward until it reaches the main
    /// paragraph of the next group or the end of the chain.
    /// </summary>
    internal ParagraphGroup GroupParagraphs(ZenbeMex.Paragraph paragraph, ParagraphGroup previous)
    {
        if (paragraph == null)
        {
            return null;
        }
        ParagraphGroup group = new ParagraphGroup(previous == null);
        if (previous != null)
        {
            // Removing the previous group's leading entries leaves only its trailing attached
            // paragraphs, which become this group's leading ones. Their height was already
            // collected as the previous group's trailing height.
            group.SetAttachedParagraphs(previous.GetAttachedParagraphs());
            for (int i = 0; i < previous.GetLeadingCount(); i++)
            {
                group.GetAttachedParagraphs().RemoveAt(0);
            }
            group.SetLeadingCount(group.GetAttachedCount());
            group.SetLeadingHeight(previous.GetTrailingHeight());
        }
        while (paragraph != null)
        {
            double height = layout.GetHeight(paragraph);
            bool attached = layout.IsAttached(paragraph);
            if (attached)
            {
                if (group.GetAttachedParagraphs() == null)
                {
                    group.SetAttachedParagraphs(new List<ZenbeMex.Paragraph>());
                }
                group.GetAttachedParagraphs().Add(paragraph);
                if (group.GetMainParagraph() == null)
                {
                    group.SetLeadingCount(group.GetLeadingCount() + 1);
                    group.SetLeadingHeight(group.GetLeadingHeight() + height);
                }
                else
                {
                    group.SetTrailingHeight(group.GetTrailingHeight() + height);
                }
            }
            else
            {
                // Space before is dropped when a joined paragraph precedes this one, since that
                // space then lies inside the group.
                double spaceBefore = group.GetPreviousParagraph() == null ? Metrics.GetSpaceBefore(paragraph) : 0d;
                if (group.GetMainParagraph() != null)
                {
                    // This unattached paragraph starts the next group. Its space before is booked
                    // here as trailing height, and the next call picks it up as leading height.
                    group.SetTrailingHeight(group.GetTrailingHeight() + spaceBefore);
                    break;
                }
                group.SetMainParagraph(paragraph);
                // Main height excludes the space before. The first group books that space as
                // leading height; later groups already received it through the previous group's
                // trailing height. For example, height 20 with space before 4 gives main 16 and
                // leading 4.
                group.SetMainHeight(group.GetMainHeight() + (height - spaceBefore));
                if (previous == null)
                {
                    group.SetLeadingHeight(group.GetLeadingHeight() + spaceBefore);
                }
            }
            paragraph = ParagraphLayout.GetNextParagraph(paragraph);
            if (!attached && paragraph != null)
            {
                double spaceAfter = Metrics.GetSpaceAfter(group.GetMainParagraph());
                if (!layout.IsAttached(paragraph))
                {
                    // The negated <= tests also end the group on a NaN spacing. Joining needs both
                    // spacings at most 1, CanJoin to be true, and an attached paragraph right
                    // after the candidate.
                    if (!(spaceAfter <= 1d) || !(Metrics.GetSpaceBefore(paragraph) <= 1d) || !layout.CanJoin(paragraph))
                    {
                        break;
                    }
                    ZenbeMex.Paragraph next = ParagraphLayout.GetNextParagraph(paragraph);
                    if (next == null || !layout.IsAttached(next))
                    {
                        break;
                    }
                    // The current main becomes the previous paragraph and the slot is cleared, so
                    // the next pass makes the candidate the main and adds its height.
                    group.SetPreviousParagraph(group.GetMainParagraph());
                    group.SetMainParagraph(null);
                }
                else
                {
                    // An attached paragraph follows, so the main's space after moves to trailing
                    // height: main 16 with space after 3 becomes 13, and trailing gains 3.
                    group.SetMainHeight(group.GetMainHeight() - spaceAfter);
                    group.SetTrailingHeight(group.GetTrailingHeight() + spaceAfter);
                }
            }
        }
        return group;
    }

    internal sealed partial class ParagraphGroup
    {
        private ZenbeMex.Paragraph mainParagraph;
        private ZenbeMex.Paragraph previousParagraph;
        /// <summary>
        /// Leading attached paragraphs come first in this list, followed by trailing ones;
        /// leadingCount marks the split.
        /// </summary>
        private System.Collections.Generic.List<ZenbeMex.Paragraph> attachedParagraphs;
        private int leadingCount;
        private double mainHeight;
        private double leadingHeight;
        private double trailingHeight;
        /// <summary>
        /// Set from whether a previous group was passed to GroupParagraphs.
        /// </summary>
        private readonly bool isFirst;

        internal ParagraphGroup(bool first)
        {
            isFirst = first;
        }
    }
}
