using System;
using System.Collections.Generic;
using ZenbeMex;

/// <summary>
/// Calculates the tab stops in effect for a paragraph.
/// </summary>
internal static class TabStopLayout2
{
    internal static LayoutTabStop[] GetTabStops(Paragraph paragraph, bool includeNegativeFirstLineIndent)
    {
        return GetTabStops(paragraph, includeNegativeFirstLineIndent, RevisionsView.Final);
    }

    internal static LayoutTabStop[] GetTabStops(Paragraph paragraph, bool includeNegativeFirstLineIndent,
        RevisionsView mode)
    {
        List<LayoutTabStop> tabStops;
        ParagraphFormat3 leftIndent = paragraph.GetParagraphAttr(MeasureUnit2.LeftIndent);
        ParagraphFormat3 firstLineIndent = paragraph.GetParagraphAttr(MeasureUnit2.FirstLineIndent);
        // x0 is the left text edge. When the negative first-line indent is included, it moves left
        // to where a hanging first line starts.
        ParagraphListInfo indents = ParagraphListInfo.Create(paragraph, leftIndent, firstLineIndent, mode);

        // Find the actual position of the paragraph's left indent on the page.
        double x0 = includeNegativeFirstLineIndent ? indents.GetTextPosition() + indents.GetFirstLineIndent() : indents.GetTextPosition();

        TabStopCollection paraTabs = indents.GetTabStops();

        // Add all paragraph tab stops that are CLEAR to an array that will help us clear all tab stops from this point. 
        TabStopCollection clearTabs = new TabStopCollection();
        // Clear stops are gathered first, so a clear stop removes a set stop at the same position
        // whatever their order in the list.
        for (int i = 0; i < paraTabs.Count; i++)
        {
            TabStop tab = paraTabs[i];
            if (tab.IsClear)
                clearTabs.Add(tab);
        }

        bool isCustomDefaultTabStopGreater = false;
        tabStops = new List<LayoutTabStop>();
        for (int i = 0; i < paraTabs.Count; i++)
        {
            TabStop tab = paraTabs[i];
            if (!tab.IsClear && clearTabs[tab.Position] == null)
            {
                tabStops.Add(new LayoutTabStop(tab));
                // Records whether any kept custom stop lies right of x0; only the
                // numbered-paragraph branch below uses it.
                if (tab.Position > x0)
                    isCustomDefaultTabStopGreater = true;
            }
        }

        // A hanging indent adds an implicit stop at the text edge. With text position 72,
        // first-line indent -18 and the negative indent included, x0 is 54 and the stop goes at
        // 72.
        if (!indents.IsNumbered() && indents.GetFirstLineIndent() < 0)
        {
            InsertTabStopAtPos(new LayoutTabStop(x0 + -indents.GetFirstLineIndent()), tabStops);
        }

        // Numbered paragraphs get this stop even at zero indent. It is left out only when a custom
        // stop lies past x0 and the compatibility option is set.
        if (indents.IsNumbered() && indents.GetFirstLineIndent() <= 0)
        {
            if (!isCustomDefaultTabStopGreater ||
                !paragraph.GetOwnerDocument().CompatibilityOptions.DoNotUseIndentAsNumberingTabStop)
                InsertTabStopAtPos(new LayoutTabStop(x0 + -indents.GetFirstLineIndent()), tabStops);
        }

        // Measured after the implicit indent stops, so these also count as custom and block the
        // leftward default stops below.
        bool isCustomTabStops = tabStops.Count > 0;

        // Now generate evenly spaced tab stops using the document's default tab stop distance.
        double distance = ((Document)paragraph.Document).DefaultTabStop;

        // A distance below 1 generates no default stops; with 0 the loops below would never end.
        if (distance >= 1)
        {
            // Keep adding a default tab stop until we cover the entire page to the right.
            double offset = tabStops.Count > 0 ? tabStops[tabStops.Count - 1].GetPosition() : 0.0;

            // Defaults start at the next multiple of distance after the last list entry. Offset
            // 100 with distance 36 gives 72 + 36 = 108, and offset -10 gives 0.
            double x = Math.Truncate(offset / distance) * distance;
            if (offset >= 0)
                x += distance;

            // The fixed width is used only when the paragraph has no parent section.
            double pageWidth = paragraph.ParentSection != null
                ? paragraph.ParentSection.PageSetup.GetPageWidth()
                : 1584.0;

            while (x < pageWidth)
            {
                tabStops.Add(new LayoutTabStop(x));
                x += distance;
            }

            // And one in the opposite direction until we cover the entire page to the left.
            // But only if we have not generated custom tab stops as Word never generates
            // default tab stops to the left of a paragraph with custom tab stops.
            if (!isCustomTabStops)
            {
                // Walks left from one distance before the first stop, or from 0 when the list is
                // empty, and stops before reaching x0. Inserting at 0 keeps the list ascending.
                x = (tabStops.Count > 0 ? tabStops[0].GetPosition() : distance) - distance;
                while (x > x0)
                {
                    tabStops.Insert(0, new LayoutTabStop(x));
                    x -= distance;
                }
            }
        }

        return tabStops.ToArray();
    }

    /// <summary>
    /// Keeps the list ascending. A position already present within floating-point tolerance is not
    /// added again, a new stop goes before the first larger one, and it is appended when none is
    /// larger.
    /// </summary>
    private static void InsertTabStopAtPos(LayoutTabStop tab, IList<LayoutTabStop> tabStops)
    {
        int index = -1;
        bool product = false;
        for (int i = 0; i < tabStops.Count; i++)
        {
            LayoutTabStop prod = tabStops[i];
            if (MathUtil.FpEquals(prod.GetPosition(), tab.GetPosition()))
            {
                product = true;
                break;
            }
            else if (prod.GetPosition() > tab.GetPosition())
            {
                index = i;
                break;
            }
        }

        if (!product)
        {
            if (index == -1)
                tabStops.Add(tab);
            else
                tabStops.Insert(index, tab);
        }
    }
}
