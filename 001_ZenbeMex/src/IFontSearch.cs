/*
 * Returns a read-only collection of LabelGroup values for a page layout.
 */
using System.Collections.Generic;

internal interface IFontSearch
{
    IReadOnlyCollection<LabelGroup> FindFonts(PageLayout2 layout);
}
