/*
 * Builds a semicolon-separated list from each flag's coordinate, offset and scale. Each value is
 * shown as a percentage of a given total, rounded to four places and formatted with a fixed
 * culture and format string. Within a group, a missing value still leaves a comma when later
 * values follow.
 */
using System;
using System.Globalization;
using System.Text;

/// <summary>
/// Formats flag values as a list of percentages.
/// </summary>
internal sealed class PercentageListFormatter : CompactMeshData.FlagIndexMap
{
    private static CultureInfo culture = new CultureInfo(ResourceStrings2.GetString(-922777118));

    private static string FormatPercentage(float value, float total)
    {
        // A value of 25 over a total of 200 gives 12.5. The division is done in float, so a total
        // of 0 yields infinity or NaN rather than throwing.
        return Math.Round((double)(value * 100f / total), 4).ToString(ResourceStrings2.GetString(-923455201), culture);
    }

    internal string FormatPercentages(float total)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < GetFlagCount(); i++)
        {
            GetBlock(i);
            float coord = GetCoord(i);
            float offset = GetOffset(i);
            float scale = GetScale(i);

            // A coordinate of -1 marks it absent. It then leaves a comma only if an offset or
            // scale follows.
            if (coord != -1f)
            {
                builder.Append(ResourceStrings2.GetString(-923330500) + FormatPercentage(coord, total));
            }
            else if (offset != 0f || scale != 0f)
            {
                builder.Append(',');
            }

            if (offset != 0f)
            {
                builder.Append(ResourceStrings2.GetString(-923330500) + FormatPercentage(offset, total));
            }
            else if (scale != 0f)
            {
                builder.Append(',');
            }

            if (scale != 0f)
            {
                builder.Append(ResourceStrings2.GetString(-923330500) + FormatPercentage(scale, total));
            }

            // A semicolon ends each group but never twice in a row. Trailing ones are trimmed, so
            // empty groups add nothing.
            if (builder.Length == 0 || builder[builder.Length - 1] != ';')
            {
                builder.Append(';');
            }
        }

        return builder.ToString().TrimEnd(new char[] { ';' });
    }
}
