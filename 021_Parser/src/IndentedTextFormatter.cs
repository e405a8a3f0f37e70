/*
 * Turns list items into text lines: a bullet or a per-level running number, indented by level,
 * with continuation lines aligned under the item text. The counters list keeps one running number
 * per level and is trimmed whenever a shallower level is used, so deeper numbering restarts at 1.
 * GetCount predicts how many characters of text fit after the marker when a line limit is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using GalnoRas.Parser.Data;

internal sealed class IndentedTextFormatter : ExtractorBase
{
    private readonly List<int> counters;

    public IndentedTextFormatter()
    {
        counters = new List<int>();
    }

    public override void ClearState()
    {
        base.ClearState();
        // Dropping all counters makes the next item at every level start again at 1.
        counters.Clear();
    }

    public override string GetName()
    {
        // Calling GetName resets all numbering before returning a line break.
        ClearState();
        return Environment.NewLine;
    }

    public override int? GetCount(FormatKey format, ParserSettings2 settings)
    {
        if (format == null)
        {
            throw new ArgumentNullException(ResourceStrings.azv(844074869));
        }
        // Without a limit there is no bound on text length, so null is returned.
        if (settings == null || !settings.GetLimit().HasValue)
        {
            return null;
        }
        int limit = settings.GetLimit().Value;
        int indent = format.Width() * settings.GetMaxDepth() + 1;
        int result = 0;
        // Example with limit 80, Width 1 and MaxDepth 4: indent is 5. A bullet leaves 80 - 6 = 74.
        // A number 9 with an empty prefix and a suffix "." leaves 80 - (5 + 1 + 0 + 1) = 73.
        if ((int)format.Kind() == 0)
        {
            result = indent + 1;
        }
        else
        {
            // This reads the current counter without incrementing it. Through EnsureDepth it also
            // discards counters deeper than this level.
            result = indent + GetCounter(format.Width()).ToString(CultureInfo.CurrentCulture).Length;
            result += format.Prefix().Length;
            result += format.Suffix().Length;
        }
        return limit - result;
    }

    protected override string ExtractCore(NamedOptions item, ParserSettings2 settings)
    {
        StringBuilder stringBuilder = new StringBuilder();
        if (item.GetOptions().Width() > 0)
        {
            stringBuilder.Append(new string(' ', item.GetOptions().Width() * settings.GetMaxDepth()));
        }
        if ((int)item.GetOptions().Kind() == 0)
        {
            stringBuilder.Append(item.GetOptions().Delimiter());
            stringBuilder.Append(' ');
        }
        else
        {
            int number = IncrementCounter(item.GetOptions().Width());
            stringBuilder.Append(item.GetOptions().Prefix());
            stringBuilder.Append(number);
            stringBuilder.Append(item.GetOptions().Suffix());
            stringBuilder.Append(' ');
        }
        // The marker line's length becomes the padding for continuation lines, so wrapped lines
        // start under the first text character.
        int length = stringBuilder.Length;
        string padding = new string(' ', length);
        using StringReader stringReader = new StringReader(item.GetName());
        string line = stringReader.ReadLine();
        int lineIndex = 0;
        while (line != null)
        {
            if (lineIndex > 0)
            {
                stringBuilder.Append(padding);
            }
            if (settings.GetLimit().HasValue)
            {
                int limit = settings.GetLimit().Value;
                // Each line is cut to the limit minus the prefix length.
                stringBuilder.Append(line, 0, Math.Max(0, Math.Min(line.Length, limit - length))).AppendLine();
            }
            else
            {
                stringBuilder.AppendLine(line);
            }
            line = stringReader.ReadLine();
            lineIndex++;
        }
        return stringBuilder.ToString();
    }

    private int IncrementCounter(int level)
    {
        // The first item at a new level gets 1, since EnsureDepth adds the slot as 0.
        EnsureDepth(level);
        counters[level]++;
        return counters[level];
    }

    private int GetCounter(int level)
    {
        EnsureDepth(level);
        return counters[level];
    }

    /// <summary>
    /// Grows the list with zeros up to level and removes anything deeper. For example, counters [3,
    /// 2] used at level 0 become [3]; the next level-1 item gets [4, 0] after the increment and
    /// then 1.
    /// </summary>
    private void EnsureDepth(int level)
    {
        while (counters.Count <= level)
        {
            counters.Add(0);
        }
        while (counters.Count - 1 > level)
        {
            counters.RemoveAt(counters.Count - 1);
        }
    }
}
