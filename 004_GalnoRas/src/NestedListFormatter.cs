/*
 * Writes items as a plain-text list, with "* " for bullets (category 0) and "N. " for numbered
 * items, indented two spaces per level. The counters list holds one entry per nesting level: null
 * marks a bullet level, and a number is the last value used at that level. Before each item,
 * StartsNewList decides whether the list kind changed at this level, and if so the counters are
 * cleared and a blank line is written. GetEnding calls Reset and returns a newline.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class NestedListFormatter : FormatterBase {
    /// <summary>
    /// Index is the nesting level, and entries deeper than the current item are trimmed away as
    /// items are formatted.
    /// </summary>
    private readonly List<int?> counters;

    public NestedListFormatter() {
        this.counters = new List<int?>();
    }

    public override string GetEnding() {
        this.Reset();
        return Environment.NewLine;
    }

    protected override string Serialize(SourceDescriptor item, TextLayoutOptions options) {
        return item.GetSettings().Category() == 0 ? this.FormatBulletItem(item) : this.FormatNumberedItem(item);
    }

    private string FormatBulletItem(SourceDescriptor item) {
        StringBuilder sb = new StringBuilder();
        if (this.StartsNewList(item.GetSettings())) {
            this.ClearCounters();
            sb.AppendLine();
        }
        if (item.GetSettings().Level() > 0)
            sb.Append(new string(' ', item.GetSettings().Level() * 2));
        // The bullet still goes through NextCounter so that the level is marked null and deeper
        // levels are trimmed.
        this.NextCounter(item.GetSettings().Level(), true);
        sb.Append("* ");
        sb.AppendLine(item.GetSourcePath());
        return sb.ToString();
    }

    private string FormatNumberedItem(SourceDescriptor item) {
        StringBuilder sb = new StringBuilder();
        if (this.StartsNewList(item.GetSettings())) {
            this.ClearCounters();
            sb.AppendLine();
        }
        if (item.GetSettings().Level() > 0)
            sb.Append(new string(' ', item.GetSettings().Level() * 2));
        // Trace: numbered items at level 0, 0 and then 1 print "1.", "2." and "  1.". A later
        // level-0 item drops the level-1 entry and prints "3.".
        sb.Append(this.NextCounter(item.GetSettings().Level(), false));
        sb.Append(". ");
        sb.AppendLine(item.GetSourcePath());
        return sb.ToString();
    }

    /// <summary>
    /// There is no break when GetItem returns null or when its level is below this item's level,
    /// that is, when nesting goes deeper. Otherwise a new list starts when the kind stored at this
    /// level differs from the item's kind.
    /// </summary>
    private bool StartsNewList(StyleKey style) {
        if (this.GetItem() == null || this.GetItem().GetSettings().Level() < style.Level())
            return false;
        int? counter = this.GetCounter(style.Level());
        bool bulletAfterBullet = !counter.HasValue && style.Category() == 0;
        bool numberAfterNumber = counter.HasValue && style.Category() != 0;
        return !(bulletAfterBullet | numberAfterNumber);
    }

    private int? GetCounter(int level) {
        // Padding here uses 0 rather than null, so a level with no entry counts as numbered when
        // the kinds are compared.
        while (this.counters.Count <= level)
            this.counters.Add(new int?(0));
        while (this.counters.Count - 1 > level)
            this.counters.RemoveAt(this.counters.Count - 1);
        return this.counters[level];
    }

    private int? NextCounter(int level, bool isBullet) {
        while (this.counters.Count <= level)
            this.counters.Add(new int?());
        while (this.counters.Count - 1 > level)
            this.counters.RemoveAt(this.counters.Count - 1);
        this.counters[level] = isBullet ? new int?() : this.IncrementCounter(level);
        return this.counters[level];
    }

    private int? IncrementCounter(int level) {
        // A null (bullet) entry restarts numbering at 1.
        return new int?((this.counters[level].HasValue ? this.counters[level].Value : 0) + 1);
    }

    private void ClearCounters() {
        this.counters.Clear();
    }
}
