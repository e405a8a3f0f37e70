/*
 * Finds the table-of-contents paragraphs across all sections and turns their runs into cues. Only
 * when all cues together yield exactly one distinct leader character does it act: each cue is
 * replaced in its parent by a forwarding node, that node is recorded in Entries, and LeaderStyle
 * is set. It then splits each multi-item paragraph into one measured inline per item, using the
 * layout calculator. ApplyLeaders is the entry point, and Entries and LeaderStyle hold its
 * results. The delegates used by the LINQ pipelines are cached in static DelegateCache fields and
 * created on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ZenbeMex;

internal sealed partial class TocLeaderDetector : InlineProcessor
{
    private readonly ILayoutCalculator layoutCalculator;
    private TabLeader leaderStyle;
    private readonly List<Cue> entries = new List<Cue>();

    public TocLeaderDetector(ILayoutCalculator layoutCalculator)
    {
        this.layoutCalculator = layoutCalculator;
    }

    private static readonly Regex ListItemPattern = new Regex(StringTable.GetString(1246909223), RegexOptions.Compiled | RegexOptions.Singleline);

    public TabLeader LeaderStyle
    {
        get
        {
            return leaderStyle;
        }
        private set
        {
            leaderStyle = value;
        }
    }

    public IReadOnlyList<Cue> Entries
    {
        get
        {
            return entries;
        }
    }

    /// <summary>
    /// With zero or more than one distinct character the method returns before changing anything,
    /// so Entries and LeaderStyle keep their earlier values. Example: if every cue yields only '.',
    /// the set is {'.'} and LeaderStyle becomes Dots; cues yielding '.' and '-' give two characters
    /// and nothing changes.
    /// </summary>
    public void ApplyLeaders(IReadOnlyCollection<Section2> sections)
    {
        IReadOnlyCollection<Inline2> paragraphs = GetTocParagraphs(sections);
        IReadOnlyCollection<Cue> cues = ToCues(Enumerable.ToArray(Enumerable.SelectMany(paragraphs, DelegateCache.RunsSelector ?? (DelegateCache.RunsSelector = new Func<Inline2, IEnumerable<FrameSet>>(DelegateCache.Instance.SelectRuns)))));
        IReadOnlyCollection<char> leaderChars = GetLeaderChars(cues);
        if (leaderChars.Count != 1)
        {
            return;
        }
        // The forwarding node wraps the cue and takes its place in the parent, and that wrapper is
        // what Entries holds. The list is never cleared, so repeated calls accumulate entries.
        foreach (Cue cue in cues)
        {
            ForwardingNode forwarding = new ForwardingNode(cue);
            cue.GetParent().ReplaceChild(cue, forwarding);
            this.entries.Add(forwarding);
        }
        if (Enumerable.Single(leaderChars) == '.')
        {
            this.LeaderStyle = TabLeader.Dots;
        }
        else
        {
            this.LeaderStyle = TabLeader.None;
        }
        this.SplitParagraphs(paragraphs);
    }

    /// <summary>
    /// Returns true until a paragraph's trimmed text equals the first table string, ignoring case.
    /// When the paragraph is inside a field, it also stops at an ordinal match with any of three
    /// other strings. SkipWhile uses the first false result to mark where the contents start.
    /// </summary>
    private static bool IsBeforeTocStart(Inline2 paragraph)
    {
        string text = paragraph.GetParagraph().ToString().Trim();
        return !text.Equals(StringTable.GetString(1246909184), StringComparison.OrdinalIgnoreCase) && (!paragraph.GetParagraph().IsInField() || !text.Equals(StringTable.GetString(1246909160), StringComparison.Ordinal) && !text.Equals(StringTable.GetString(1246909143), StringComparison.Ordinal) && !text.Equals(StringTable.GetString(1246909124), StringComparison.Ordinal));
    }

    /// <summary>
    /// Flattens the paragraphs of all sections, skips up to the start marker, drops the marker
    /// itself with Skip(1), then takes paragraphs while IsTocEntry holds. Example: A, marker, E1,
    /// E2, B, E3 (with B failing IsTocEntry) gives E1, E2. Without a marker the result is empty.
    /// </summary>
    private static IReadOnlyCollection<Inline2> GetTocParagraphs(IReadOnlyCollection<Section2> sections)
    {
        return Enumerable.ToArray(Enumerable.TakeWhile(Enumerable.Skip(Enumerable.SkipWhile(Enumerable.SelectMany(sections, DelegateCache.ParagraphSelector ?? (DelegateCache.ParagraphSelector = new Func<Section2, IEnumerable<Inline2>>(DelegateCache.Instance.SelectParagraphs))), new Func<Inline2, bool>(IsBeforeTocStart)), 1), DelegateCache.ParagraphFilter ?? (DelegateCache.ParagraphFilter = new Func<Inline2, bool>(DelegateCache.Instance.IsTocEntry))));
    }

    private static IReadOnlyCollection<Cue> ToCues(IReadOnlyCollection<FrameSet> items)
    {
        return Enumerable.ToArray(Enumerable.Select(items, DelegateCache.CueSelector ?? (DelegateCache.CueSelector = new Func<FrameSet, Cue>(DelegateCache.Instance.ToCue))));
    }

    /// <summary>
    /// All on an empty sequence is true, so a paragraph with no FrameSet items counts as all
    /// hidden.
    /// </summary>
    private static bool AreAllHidden(Paragraph4 paragraph)
    {
        return Enumerable.All(Enumerable.OfType<FrameSet>(paragraph.GetItems()), DelegateCache.HiddenFilter ?? (DelegateCache.HiddenFilter = new Func<FrameSet, bool>(DelegateCache.Instance.IsHidden)));
    }

    /// <summary>
    /// Distinct runs over the characters from every cue combined. When there are no cues or no
    /// characters, the result is empty, and its count of 0 makes ApplyLeaders return early.
    /// </summary>
    private static IReadOnlyCollection<char> GetLeaderChars(IReadOnlyCollection<Cue> cues)
    {
        return Enumerable.ToArray(Enumerable.Distinct(Enumerable.SelectMany(cues, DelegateCache.LeaderCharsSelector ?? (DelegateCache.LeaderCharsSelector = new Func<Cue, IEnumerable<char>>(DelegateCache.Instance.SelectLeaderChars)))));
    }

    /// <summary>
    /// Returns early when there are no paragraphs or the first one has no items. A paragraph with
    /// fewer than two items, or whose FrameSet items all pass IsHiddenName, is left alone.
    /// Otherwise each FrameSet item is measured on its own, ApplyParagraph runs on each result, the
    /// owner replaces the paragraph with those inlines, and the paragraph's owner is cleared. Only
    /// items that are FrameSet appear in the replacement.
    /// </summary>
    private void SplitParagraphs(IReadOnlyCollection<Inline2> paragraphs)
    {
        if (paragraphs.Count == 0 || Enumerable.First(paragraphs).GetParagraph().GetItems().Count == 0)
        {
            return;
        }
        foreach (Inline2 current in paragraphs)
        {
            // Holding the paragraph in SplitItem lets the ApplyParagraph delegate, bound to this
            // object, reach it.
            SplitItem item = new SplitItem();
            item.paragraph = current;
            Paragraph4 source = item.paragraph.GetParagraph();
            if (item.paragraph.GetParagraph().GetItems().Count >= 2)
            {
                if (!Enumerable.All(Enumerable.OfType<FrameSet>(source.GetItems()), DelegateCache.HiddenNameFilter ?? (DelegateCache.HiddenNameFilter = new Func<FrameSet, bool>(DelegateCache.Instance.IsHiddenName))))
                {
                    Inline2[] inlines = Enumerable.ToArray(Enumerable.Select(Enumerable.OfType<FrameSet>(item.paragraph.GetParagraph().GetItems()), new Func<FrameSet, Inline2>(this.MeasureItem)));
                    Array.ForEach(inlines, new Action<Inline2>(item.ApplyParagraph));
                    item.paragraph.GetOwner().ReplaceWithItems(item.paragraph, inlines);
                    item.paragraph.SetOwner(null);
                }
            }
        }
    }

    /// <summary>
    /// Wraps the single item in a one-item paragraph, so each piece is laid out independently of
    /// its former siblings.
    /// </summary>
    private Inline2 MeasureItem(FrameSet item)
    {
        return this.layoutCalculator.Measure(new Paragraph4(new FrameSet[] { item }));
    }

    private sealed partial class DelegateCache
    {
        public static Func<Inline2, IEnumerable<FrameSet>> RunsSelector;
        public static Func<Section2, IEnumerable<Inline2>> ParagraphSelector;
        public static Func<Inline2, bool> ParagraphFilter;
        public static Func<Cue, bool> LeaderFilter;
        public static Func<FrameSet, Cue> CueSelector;
        public static Func<FrameSet, bool> HiddenFilter;
        public static Func<BoxItem, IEnumerable<char>> BoxCharsSelector;
        public static Func<Cue, IEnumerable<char>> LeaderCharsSelector;
        public static Func<FrameSet, bool> HiddenNameFilter;
        /// <summary>
        /// The single instance to which every cached delegate is bound; each field above stays null
        /// until its first caller fills it.
        /// </summary>
        public static readonly DelegateCache Instance = new DelegateCache();
    }

    private sealed partial class SplitItem
    {
        public Inline2 paragraph;
    }
}
