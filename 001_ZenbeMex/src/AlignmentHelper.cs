/*
 * Aligns a body block's content vertically. Unless the block's ezit check is true, it reads one
 * alignment setting per column from the block's start segment to its last root segment, settles on
 * a single alignment, and runs a strategy for it. Justify on any column takes priority if
 * JustifyStrategy.cxbt accepts the columns. Otherwise all columns must agree and pass
 * VerticalPositioner.ajks, or the result is Top. Top needs no strategy, so only Center, Bottom and
 * Justify reach CreateStrategy.
 */
using ZenbeMex;
using System;
using System.Collections.Generic;

/// <summary>
/// Provides methods for laying out page content according to its vertical alignment.
/// </summary>
internal static class AlignmentHelper
{
    /// <summary>
    /// Performs layout of the specified body block according to the body block's vertical alignment.
    /// </summary>
    internal static void ApplyAlignment(PageNode bodyBlock)
    {
        if (bodyBlock.ezit())
        {
            return;
        }

        PageVerticalAlignment valignResult = CalculateAlignment(bodyBlock);
        // Top leaves content where it was laid out, so no strategy is built.
        if (valignResult != PageVerticalAlignment.Top)
        {
            CreateStrategy(bodyBlock, valignResult).ajkq();
        }
    }

    private static AlignmentStrategy CreateStrategy(PageNode bodyBlock, PageVerticalAlignment align)
    {
        switch (align)
        {
            case PageVerticalAlignment.Center:
            case PageVerticalAlignment.Bottom:
                return new VerticalPositioner(bodyBlock, align);
            case PageVerticalAlignment.Justify:
                return new JustifyStrategy(bodyBlock);
            // Top and any other unmapped value throw here; ApplyAlignment filters out Top before
            // calling.
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2076980583));
        }
    }

    /// <summary>
    /// Calculates the most appropriate vertical alignment for the specified parent element.
    /// </summary>
    private static PageVerticalAlignment CalculateAlignment(PageNode parentElement)
    {
        List<LayoutColumn> lastSectionContent = parentElement.CollectSiblings(parentElement.StartSegment(), parentElement.LastRootSegment());
        // The first column sets the required alignment, so the collected list must not be empty or
        // indexing throws.
        PageVerticalAlignment requiredValignResult = lastSectionContent[0].GetMarker().cbrc().cmjv();
        bool isRequiredJustify = requiredValignResult == PageVerticalAlignment.Justify;
        bool hasMixinSettings = false;

        // When the first column already requires Justify, the scan of the other columns is
        // skipped.
        if (!isRequiredJustify)
        {
            foreach (LayoutColumn node in lastSectionContent)
            {
                PageVerticalAlignment align = node.GetMarker().cbrc().cmjv();
                isRequiredJustify = align == PageVerticalAlignment.Justify;
                if (isRequiredJustify)
                {
                    break;
                }

                // Example: Center, Center, Bottom sets this flag, giving Top. A later Justify
                // column still wins because the loop breaks before reaching this line.
                hasMixinSettings |= requiredValignResult != align;
            }
        }

        if (isRequiredJustify)
        {
            // Justify is used only if cxbt accepts the columns; otherwise nothing is moved.
            if (!JustifyStrategy.cxbt(lastSectionContent))
            {
                return PageVerticalAlignment.Top;
            }

            return PageVerticalAlignment.Justify;
        }

        if (hasMixinSettings)
        {
            return PageVerticalAlignment.Top;
        }

        // Even a uniform Center or Bottom falls back to Top when ajks rejects the columns.
        if (!VerticalPositioner.ajks(lastSectionContent))
        {
            return PageVerticalAlignment.Top;
        }

        return requiredValignResult;
    }
}
