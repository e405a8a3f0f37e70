/*
 * Marks search matches in every worksheet of a workbook by shading the matching cells and
 * recolouring the matched characters. Highlight checks its arguments, resolves the two colours,
 * and then uses either plain ordinal search or regular-expression matching. Both paths scan each
 * sheet's used range cell by cell over StringValue. A colour of Color.Empty switches off that part
 * of the marking.
 */
using System.Drawing;

using Aspose.Cells;

using GalnoRas.Viewer.Drawing;
using GalnoRas.Viewer.Options;

using System;
using System.Linq;
using System.Text.RegularExpressions;

internal static class WorksheetHighlighter
{
    internal static void Highlight(Workbook workbook, SearchHighlightOptions highlight)
    {
        if (workbook is null)
            throw new ArgumentNullException(StringTable.Lookup(678695198));

        if (highlight is null)
            throw new ArgumentNullException(StringTable.Lookup(678695275));

        Argb32Color eventualColor = highlight.BackgroundColor;
        // A fully transparent background falls back to yellow, so matched cells are still shaded.
        // A fully transparent foreground becomes Empty, so text colour is left alone.
        var backgroundColor = eventualColor.IsFullyTransparent ? Color.Yellow : ConvertColor(highlight.BackgroundColor);
        var foregroundColor = ConvertColor(highlight.ForegroundColor);

        if (!highlight.IsSearchTermRegEx)
            HighlightText(workbook, highlight.SearchTerm, backgroundColor, foregroundColor);
        else
            HighlightRegEx(workbook, highlight.SearchTerm, backgroundColor, foregroundColor);
    }

    private static void HighlightText(Workbook workbook, string searchTerm, Color backgroundColor, Color foregroundColor)
    {
        // Besides skipping work, this guard matters because an empty term would make IndexOf match
        // at the same index forever and the loop below would never end.
        if (string.IsNullOrEmpty(searchTerm))
            return;

        var worksheets = workbook.Worksheets;

        if (worksheets is null)
            return;

        foreach (var cells in worksheets.Select(x => x.Cells))
        {
            // The loops treat both values as inclusive last indices, and a value of -1 skips the
            // sheet.
            int lastRow = cells.MaxDataRow;
            int lastColumn = cells.MaxDataColumn;

            for (int i = 0; i <= lastRow; i++)
            {
                for (int j = 0; j <= lastColumn; j++)
                {
                    var cell = cells[i, j];

                    if (cell is null)
                        continue;

                    var cellValue = cell.StringValue;

                    if (string.IsNullOrEmpty(cellValue))
                        continue;

                    int nextSearchIndex = 0;
                    bool containsSearchTerm = false;

                    while (true)
                    {
                        // Searching resumes after each match, so overlapping occurrences are not
                        // coloured. In "aaa" with the term "aa", only index 0 is coloured.
                        nextSearchIndex = cellValue.IndexOf(searchTerm, nextSearchIndex, StringComparison.Ordinal);

                        // No more search terms found in current cell value, move to the next cell.
                        if (nextSearchIndex < 0)
                            break;

                        containsSearchTerm = true;

                        if (foregroundColor != Color.Empty)
                            cell.Characters(nextSearchIndex, searchTerm.Length).Font.Color = foregroundColor;

                        nextSearchIndex += searchTerm.Length;
                    }

                    // The cell is shaded once, after all of its occurrences have been handled.
                    if (containsSearchTerm && backgroundColor != Color.Empty)
                        HighlightCell(cell, backgroundColor);
                }
            }
        }
    }

    private static void HighlightRegEx(Workbook workbook, string pattern, Color backgroundColor, Color foregroundColor)
    {
        if (string.IsNullOrEmpty(pattern))
            return;

        // The three-second timeout applies to each match attempt, and a timeout exception
        // propagates out of Highlight.
        var regex = new Regex(pattern, RegexOptions.None, TimeSpan.FromSeconds(3));
        var worksheets = workbook.Worksheets;

        foreach (var cells in worksheets.Select(x => x.Cells))
        {
            int lastRow = cells.MaxDataRow;
            int lastColumn = cells.MaxDataColumn;

            for (int i = 0; i <= lastRow; i++)
            {
                for (int j = 0; j <= lastColumn; j++)
                {
                    var cell = cells[i, j];

                    if (cell is null)
                        continue;

                    var cellValue = cell.StringValue;

                    if (string.IsNullOrEmpty(cellValue))
                        continue;

                    var matches = regex.Matches(cellValue);

                    if (matches.Count <= 0)
                        continue;

                    // Zero-length matches still count here, so a pattern such as a* shades every
                    // non-empty cell. They are filtered out before any characters are recoloured.
                    if (backgroundColor != Color.Empty)
                        HighlightCell(cell, backgroundColor);

                    if (foregroundColor == Color.Empty)
                        continue;

                    foreach (Match match in matches.Cast<Match>().Where(x => x.Length > 0))
                        cell.Characters(match.Index, match.Length).Font.Color = foregroundColor;
                }
            }
        }
    }

    private static void HighlightCell(Cell cell, Color color)
    {
        if (cell is null || color == Color.Empty)
            return;

        var style = cell.GetStyle();
        // The style's ForegroundColor is the pattern colour, so a solid pattern makes it fill the
        // whole cell.
        style.Pattern = BackgroundType.Solid;
        style.ForegroundColor = color;
        cell.SetStyle(style);
    }

    private static Color ConvertColor(Argb32Color color)
    {
        if (color.IsFullyTransparent)
            return Color.Empty;

        return Color.FromArgb((int)color.A, (int)color.R, (int)color.G, (int)color.B);
    }
}
