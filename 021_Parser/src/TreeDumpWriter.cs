using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

internal sealed class TreeDumpWriter : ExtractorBase
{
    private readonly List<int?> counters;

    public TreeDumpWriter()
    {
        this.counters = new List<int?>();
    }

    public override string GetName()
    {
        ClearState();

        return Environment.NewLine;
    }

    /// <summary>
    /// Entries whose kind is Plain get an unnumbered line. Every other kind gets the next running
    /// number for its level.
    /// </summary>
    protected override string ExtractCore(NamedOptions item, ParserSettings2 settings)
    {
        if (item.GetOptions().Kind() == NodeKind.Plain)
        {
            return this.WritePlain(item);
        }

        return this.WriteNumbered(item);
    }

    private string WritePlain(NamedOptions item)
    {
        var builder = new StringBuilder();

        // A break resets every counter, so numbering restarts at 1 after the blank line.
        if (this.NeedsBreak(item.GetOptions()))
        {
            this.ResetCounters();
            builder.AppendLine();
        }

        if (item.GetOptions().Width() > 0)
        {
            builder.Append(new string(' ', item.GetOptions().Width() * 2));
        }

        // Storing null at this level marks it as plain. A later numbered entry at the same level
        // then restarts at 1.
        this.UpdateCounter((item.GetOptions().Width()), true);

        builder.Append(ResourceStrings.GetString(844078963));
        builder.AppendLine(item.GetName());

        return builder.ToString();
    }

    private string WriteNumbered(NamedOptions item)
    {
        var builder = new StringBuilder();

        if (this.NeedsBreak(item.GetOptions()))
        {
            this.ResetCounters();
            builder.AppendLine();
        }

        if (item.GetOptions().Width() > 0)
        {
            builder.Append(new string(' ', item.GetOptions().Width() * 2));
        }

        // Keeps only counters up to this level, so deeper numbering restarts once the outline
        // climbs back up. Example: levels 0,1,1,0,1 number as 1, 1, 2, 2, 1.
        builder.Append(this.UpdateCounter((item.GetOptions().Width()), false));

        builder.Append(ResourceStrings.GetString(844078920));
        builder.AppendLine(item.GetName());

        return builder.ToString();
    }

    /// <summary>
    /// A break is needed only when the current target is at least as deep as the new entry, that
    /// level already has a counter, and the entry switches between plain and numbered against it.
    /// </summary>
    private bool NeedsBreak(FormatKey key)
    {
        if (this.GetTarget() == null || this.GetTarget().GetOptions().Width() < key.Width())
        {
            return false;
        }

        var counter = GetCounter(key.Width());

        // True exactly when the counter's nullness does not match the entry's kind: a null counter
        // with a numbered entry, or a value with a plain entry.
        return !(!counter.HasValue && key.Kind() == NodeKind.Plain || counter.HasValue && key.Kind() != NodeKind.Plain);
    }

    /// <summary>
    /// Pads missing levels with 0 and drops deeper ones, so the returned counter belongs to this
    /// level.
    /// </summary>
    private int? GetCounter(int level)
    {
        while (this.counters.Count <= level)
        {
            this.counters.Add(0);
        }

        while (this.counters.Count - 1 > level)
        {
            this.counters.RemoveAt(this.counters.Count - 1);
        }

        return this.counters[level];
    }

    /// <summary>
    /// Pads missing levels with null, not 0. Intermediate levels that were never written therefore
    /// count as plain.
    /// </summary>
    private int? UpdateCounter(int level, bool plain)
    {
        while (this.counters.Count <= level)
        {
            this.counters.Add(null);
        }

        while (this.counters.Count - 1 > level)
        {
            this.counters.RemoveAt(this.counters.Count - 1);
        }

        this.counters[level] = plain ? null : this.NextCounter(level);

        return this.counters[level];
    }

    private int? NextCounter(int level)
    {
        // A null or missing count counts as 0, so the first number at a level is 1.
        return (this.counters[level] ?? 0) + 1;
    }

    private void ResetCounters()
    {
        this.counters.Clear();
    }
}
