/*
 * Renders table rows as Markdown pipe-table lines, one row per ExtractCore call. A row with no
 * target is treated as the header: it records the column count and is followed by a separator
 * line. Later rows are padded out to that count. GetDisplayName returns the text that closes the
 * most recently rendered row.
 */
using System;
using System.IO;
using System.Text;

internal sealed class MarkdownTableFormatter : ChildBase
{
    private bool isHeaderRow;

    /// <summary>
    /// Set only when a header row is rendered; until then it is zero, and data rows get no padding.
    /// </summary>
    private int columnCount;

    public override string GetDisplayName()
    {
        if (IsEmpty())
        {
            return string.Empty;
        }

        // Refers to the most recent ExtractCore call, so after a header this emits a row of
        // columnCount separators followed by two line breaks.
        if (isHeaderRow)
        {
            StringBuilder text = new StringBuilder();
            text.Append('|');
            for (int column = 0; column < columnCount; column++)
            {
                text.Append(ResourceStrings.GetString(844073167));
            }

            text.AppendLine();
            text.AppendLine();
            return text.ToString();
        }

        return Environment.NewLine;
    }

    protected override string ExtractCore(AreaCollection areas, ParserSettings2 settings)
    {
        isHeaderRow = GetTarget() == null;
        StringBuilder line = new StringBuilder();
        int columnEnd = 0;
        line.Append('|');
        for (int index = 0; index < areas.GetItemCount(); index++)
        {
            RenderSettings cell = areas[index];
            line.Append(' ');
            // Only a cell that starts at the area's start offset shows its text; other cells add
            // only their separators. Each cell adds one separator per unit of GetHeight, so a cell
            // of height 2 adds two.
            line.Append(cell.GetOffsetX() == areas.GetStartOffset() ? NormalizeCellText(cell.GetLabel()) : string.Empty);
            for (int border = 0; border < cell.GetHeight(); border++)
            {
                line.Append(ResourceStrings.GetString(844073167));
            }

            // After the loop this holds the end of the last cell; for example, offset 1 plus
            // height 2 gives 3.
            columnEnd = cell.GetHeight() + cell.GetOffsetY();
        }

        // With a header count of 3 and a row ending at 2, one extra separator is appended.
        if (!isHeaderRow && columnEnd < columnCount)
        {
            for (int column = columnEnd; column < columnCount; column++)
            {
                line.Append(ResourceStrings.GetString(844073167));
            }
        }

        line.AppendLine();
        if (isHeaderRow)
        {
            columnCount = columnEnd;
            line.Append('|');
            for (int column = 0; column < columnEnd; column++)
            {
                line.Append(ResourceStrings.GetString(844073206));
            }

            line.AppendLine();
        }

        return line.ToString();
    }

    private static string NormalizeCellText(string text)
    {
        string result;
        if (string.IsNullOrEmpty(text))
        {
            result = string.Empty;
        }
        else if (text.Contains(Environment.NewLine))
        {
            // Multi-line text is joined into one line with spaces. A space goes before every line
            // after the first non-empty one, so lines "a", "", "b" give "a  b" with two spaces.
            // The test uses Environment.NewLine, so text broken by any other line ending goes to
            // the replace branch instead.
            StringBuilder builder = new StringBuilder();
            using (StringReader reader = new StringReader(text))
            {
                string line = reader.ReadLine();
                while (line != null)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(' ');
                    }

                    if (line != string.Empty)
                    {
                        builder.Append(line);
                    }

                    line = reader.ReadLine();
                }
            }

            result = builder.ToString();
        }
        else
        {
            result = text.Replace(ResourceStrings.GetString(844088257), ResourceStrings.GetString(844073189));
        }

        return result.Trim();
    }
}
