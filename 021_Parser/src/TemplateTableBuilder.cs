using System.Collections.Generic;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;

/// <summary>
/// Represents internal class containing the table layout recognition methods.
/// </summary>
internal static class TemplateTableBuilder
{
    /// <summary>
    /// Gets the page table layouts.
    /// </summary>
    /// <param name="textAreas">The page text areas.</param>
    /// <param name="parameters">The table match parameters.</param>
    /// <returns>The list of table layouts.</returns>
    public static IList<TemplateTableLayout> BuildLayouts(IEnumerable<PageTextArea> textAreas, TemplateTableParameters[] parameters)
    {
        // With no parameters, a single pass over all text areas is made. With parameters, one pass
        // is made for each parameter set.
        bool hasParameters = parameters != null && parameters.Length > 0;
        List<TemplateTableLayout> result = new List<TemplateTableLayout>();
        TemplateTableLayout layout = null;
        int i = 0;
        do
        {
            List<PageTextArea> areas = null;
            // A parameter set with a rectangle limits the areas to those horizontally aligned with
            // it. The rectangle is converted to bounds at 72 units per inch.
            if (hasParameters && parameters[i].Rectangle != null)
            {
                PlacedBounds bounds = new PageAreaOptions(parameters[i].Rectangle).CreateArea(72);
                areas = GetTextAreasInRectangle(textAreas, bounds);
            }
            else
            {
                areas = new List<PageTextArea>(textAreas);
            }
            // A pass with no text areas keeps the previous layout value, so the loop condition
            // still uses the last result. On the very first pass that value is null.
            if (areas.Count > 0)
            {
                layout = CreateLayout(hasParameters ? parameters[i] : null, result, areas);
            }
            i++;
        }
        while ((!hasParameters || i < parameters.Length) && layout != null);
        return result;
    }

    /// <summary>
    /// Gets a new page table layout.
    /// </summary>
    /// <param name="parameters">The table search parameters.</param>
    /// <param name="tables">The table layouts.</param>
    /// <param name="textAreas">The page text areas</param>
    /// <returns>The new page table layout.</returns>
    private static TemplateTableLayout CreateLayout(TemplateTableParameters parameters, List<TemplateTableLayout> tables, List<PageTextArea> textAreas)
    {
        // The first area supplies the page size, so all areas are assumed to be on the same page.
        // The list is never empty here, because the caller checks the count first.
        Size pageSize = textAreas[0].Page.Size;
        // The first builder is used only when at least two vertical separators are supplied.
        // Otherwise the second builder is used, and it may receive null parameters.
        var layout = parameters != null && parameters.VerticalSeparators != null && parameters.VerticalSeparators.Count > 1 ?
                TableLayoutBuilder.BuildLayout(textAreas, pageSize, parameters) : TableLayoutBuilder2.BuildLayout(textAreas, pageSize, parameters);
        if (layout != null && IsMatch(layout, parameters))
        {
            tables.Add(layout);
        }
        return layout;
    }

    /// <summary>
    /// Gets the page text areas constrained by specified rectangle.
    /// </summary>
    /// <param name="textAreas">The page text areas.</param>
    /// <param name="bounds">The rectangle.</param>
    /// <returns>The list of page text areas constrained by specified rectangle.</returns>
    private static List<PageTextArea> GetTextAreasInRectangle(IEnumerable<PageTextArea> textAreas, PlacedBounds bounds)
    {
        List<PageTextArea> result = new List<PageTextArea>();
        foreach (PageTextArea textArea in textAreas)
        {
            if (DocumentUtilities.IsHorizontallyAligned(textArea.Rectangle, bounds))
            {
                result.Add(textArea);
            }
        }
        return result;
    }

    /// <summary>
    /// Determines whether the specified table layout conforms with the table search parameters.
    /// </summary>
    /// <param name="table">The table layout.</param>
    /// <param name="parameters">The search parameters.</param>
    /// <returns>True if layout conforms with parameters; otherwise, false.</returns>
    private static bool IsMatch(TemplateTableLayout table, TemplateTableParameters parameters)
    {
        if (parameters == null)
        {
            return true;
        }
        // N separators bound N - 1 rows or columns. For example, 4 horizontal separators give 3
        // rows, which fails a minimum of 4. An unset minimum is never a reason to reject.
        bool hasMinRowCount = parameters.MinRowCount.HasValue && table.HorizontalSeparators.Count - 1 < parameters.MinRowCount.Value;
        bool hasMinColCount = parameters.MinColumnCount.HasValue && table.VerticalSeparators.Count - 1 < parameters.MinColumnCount.Value;
        return !hasMinRowCount && !hasMinColCount;
    }
}
