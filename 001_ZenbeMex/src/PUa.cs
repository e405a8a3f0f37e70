/*
 * Decides, for one revision view, whether a paragraph shows a list label, and builds label text
 * from list level number formats. d resolves the label state and the list, gets level info from a
 * tracker, and then either stores label and number parts on paragraph.ListLabel or calls S on the
 * paragraph. The text builders walk a level's format characters and expand level placeholders into
 * formatted numbers through a WUh filter. Output goes to an ILabelSink: LabelPartsCollector keeps
 * one string per appended piece, while LabelTextBuilder joins them into one string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Properties;
using ZenbeMex.Tables;

internal static class PUa
{
    /// <summary>
    /// Returns true when the label state is anything but NoLabel. For PageBreaksOnly the level info
    /// is still fetched from the tracker, but the paragraph goes to S rather than getting a label,
    /// and true is still returned.
    /// </summary>
    internal static bool d(
        Paragraph paragraph,
        hUa labelTracker,
        RevisionsView view)
    {
        PUa.LabelState state = PUa.GetLabelState(paragraph, view);
        int originalListId = (int) paragraph.n3(1120, RevisionsView.Original);
        int finalListId = (int) paragraph.n3(1120, RevisionsView.Final);
        int listId = view == RevisionsView.Original ? originalListId : finalListId;
        // When the original and final list ids differ and Y() on the paragraph's l() is false, the
        // final list id is used even in the original view.
        if (originalListId != finalListId && !((oUb) paragraph.l()).Y())
            listId = finalListId;
        List listByListId = paragraph.Document.Lists.GetListByListId(listId);
        // A list id that resolves to no list overrides any earlier state, so no label is built.
        if (listByListId == null)
            state = PUa.LabelState.NoLabel;
        bool hasLabel = state != PUa.LabelState.NoLabel;
        if (hasLabel)
        {
            int ilvl = (int) paragraph.n3(1110, view);
            WUa labelInfo;
            // A move-from paragraph in the final view gets a fresh hUa, so labelTracker is not
            // consulted for it.
            if (view == RevisionsView.Final && paragraph.IsMoveFromRevision)
                labelInfo = new hUa().c(listByListId, ilvl);
            else
                labelInfo = labelTracker.c(listByListId, ilvl);
            labelInfo.K(paragraph.ParagraphBreakFont.LocaleId);
            if (state == PUa.LabelState.HasLabel)
            {
                string[] labelParts = PUa.GetLabelParts(labelInfo, false);
                string[] numberParts = PUa.GetLabelParts(labelInfo, true);
                paragraph.ListLabel.u(labelParts, numberParts, labelInfo.e(), view);
                // In the original view the same label is also stored for the final view.
                if (view == RevisionsView.Original)
                    paragraph.ListLabel.u(labelParts, numberParts, labelInfo.e(), RevisionsView.Final);
                return true;
            }
        }
        // Reached for NoLabel and PageBreaksOnly; as in the branch above, the original view also
        // applies S to the final view.
        paragraph.S(view);
        if (view == RevisionsView.Original)
            paragraph.S(RevisionsView.Final);
        return hasLabel;
    }

    /// <summary>
    /// Returns true only for HasLabel, because GetLabelState never returns Undetermined.
    /// </summary>
    internal static bool v(Paragraph paragraph, RevisionsView view)
    {
        PUa.LabelState state = PUa.GetLabelState(paragraph, view);
        return state != PUa.LabelState.PageBreaksOnly && state != PUa.LabelState.NoLabel;
    }

    /// <summary>
    /// Revision checks run first. The final view drops deleted paragraphs and keeps a move-from
    /// paragraph only when its first child is a MoveFromRangeStart. The original view drops move-to
    /// and inserted paragraphs. A list id of 0, or the cell condition, also gives NoLabel.
    /// </summary>
    private static PUa.LabelState GetLabelState(Paragraph paragraph, RevisionsView view)
    {
        if (view == RevisionsView.Final && paragraph.IsDeleteRevision)
            return PUa.LabelState.NoLabel;
        if (view == RevisionsView.Final && paragraph.IsMoveFromRevision)
        {
            if (paragraph.HasChildNodes && paragraph.FirstChild.NodeType == NodeType.MoveFromRangeStart)
                return PUa.LabelState.HasLabel;
            return PUa.LabelState.NoLabel;
        }
        if (view == RevisionsView.Original && paragraph.IsMoveToRevision)
            return PUa.LabelState.NoLabel;
        if (view == RevisionsView.Original && paragraph.IsInsertRevision)
            return PUa.LabelState.NoLabel;
        if ((int) paragraph.n3(1120, view) == 0 || paragraph.IsInCell && paragraph.f().O().O())
            return PUa.LabelState.NoLabel;
        PUa.LabelState state = PUa.GetStateFromContent(paragraph);
        // For content that decides nothing, a label is shown unless the paragraph ends a section
        // but not the document and tUb.X on the parent is false. For example, a paragraph holding
        // only a bookmark at the end of a middle section gets NoLabel.
        if (state == PUa.LabelState.Undetermined)
            state = !paragraph.IsEndOfSection || paragraph.IsEndOfDocument || tUb.X(paragraph.ParentNode) ? PUa.LabelState.HasLabel : PUa.LabelState.NoLabel;
        return state;
    }

    /// <summary>
    /// Bookmark and editable-range markers are ignored, and any other non-run node returns HasLabel
    /// at once. A run for which yN.t is true either returns HasLabel or sets PageBreaksOnly, and a
    /// later run can still return HasLabel.
    /// </summary>
    private static PUa.LabelState GetStateFromContent(Paragraph paragraph)
    {
        PUa.LabelState state = PUa.LabelState.Undetermined;
        foreach (Node node in paragraph)
        {
            switch (node.NodeType)
            {
                case NodeType.BookmarkStart:
                case NodeType.BookmarkEnd:
                case NodeType.EditableRangeStart:
                case NodeType.EditableRangeEnd:
                    break;
                case NodeType.Run:
                    string text = ((Run) node).Text;
                    if (yN.t(text))
                    {
                        if (PUa.KeepsLabelWithPageBreak(paragraph) || PUa.HasNonPageBreakChar(text))
                            return PUa.LabelState.HasLabel;
                        state = PUa.LabelState.PageBreaksOnly;
                    }
                    break;
                default:
                    return PUa.LabelState.HasLabel;
            }
        }
        return state;
    }

    private static bool KeepsLabelWithPageBreak(Paragraph paragraph)
    {
        if (paragraph.IsInCell)
            return true;
        if (paragraph.Document.O3().H3.SplitPgBreakAndParaMark)
            return true;
        return false;
    }

    /// <summary>
    /// An empty string gives false; "\f\f" gives false and "\fA" gives true.
    /// </summary>
    private static bool HasNonPageBreakChar(string text)
    {
        string str = text;
        for (int index = 0; index < str.Length; ++index)
        {
            if (str[index] != '\f')
                return true;
        }
        return false;
    }

    /// <summary>
    /// Formats the current level (Q()) with no filter, discarding the minimum level.
    /// </summary>
    private static string[] GetLabelParts(WUa labelInfo, bool numbersOnly)
    {
        int minLevel;
        return PUa.GetLevelParts(labelInfo, labelInfo.Q(), null, numbersOnly, out minLevel);
    }

    internal static string m(WUa labelInfo, WUh filter, string separator) => PUa.O(labelInfo, 0, filter, separator);

    /// <summary>
    /// Walks from level p() down to lowestLevel, prepending each text so the lowest level comes
    /// first. num1 starts at p()+1 and drops to the lowest level that each included level's format
    /// references, so the levels below it are skipped. For example, with p() = 2 and level 2's
    /// format covering levels 0 to 2, num1 becomes 0 and levels 1 and 0 are not added again.
    /// </summary>
    internal static string O(WUa labelInfo, int lowestLevel, WUh filter, string separator)
    {
        StringBuilder stringBuilder = new StringBuilder();
        int num1 = labelInfo.p() + 1;
        for (int index = labelInfo.p(); index >= lowestLevel; --index)
        {
            if (index < num1 && PUa.IsLevelIncluded(labelInfo, index))
            {
                ListLevel listLevel = labelInfo.a(index);
                int num2;
                string str1 = PUa.GetLevelText(labelInfo, listLevel, filter, out num2);
                string str2 = str1;
                string str3 = YFP.O(-237835230);
                StringComparison comparisonType = StringComparison.Ordinal;
                // If the level text ends with this constant and the text built so far starts with
                // '(', one trailing character is removed before prepending.
                if (str2.EndsWith(str3, comparisonType) && stringBuilder.Length > 0 && stringBuilder[0] == '(')
                    str1 = str1.Remove(str1.Length - 1);
                // The separator goes only between parts, never before the first part added.
                if (!string.IsNullOrEmpty(separator) && stringBuilder.Length != 0)
                    stringBuilder.Insert(0, separator);
                stringBuilder.Insert(0, str1);
                if (num2 < num1)
                    num1 = num2;
            }
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// The mask covers the bits below the level: 511 &gt;&gt; (9 - level) gives 0 for level 0 and 3
    /// for level 2. A level passes when A4.O accepts its own bit against A(). Otherwise it passes
    /// only when A() has none of the lower bits set, so level 0 always passes.
    /// </summary>
    private static bool IsLevelIncluded(WUa labelInfo, int level)
    {
        int num1 = 511 >> 9 - level;
        int num2 = 1 << level;
        if (A4.O(labelInfo.A(), num2))
            return true;
        return (labelInfo.A() & num1) == 0;
    }

    private static string GetLevelText(
        WUa labelInfo,
        ListLevel level,
        WUh filter,
        out int minLevel)
    {
        return Cr.E(PUa.GetLevelParts(labelInfo, level, filter, false, out minLevel));
    }

    private static string[] GetLevelParts(
        WUa labelInfo,
        ListLevel level,
        WUh filter,
        bool numbersOnly,
        out int minLevel)
    {
        PUa.LabelPartsCollector collector = PUa.CreatePartsCollector();
        minLevel = PUa.BuildLevelLabel(collector, labelInfo, level, filter, numbersOnly);
        return collector.v();
    }

    /// <summary>
    /// A null filter becomes the pass-through filter. Unicode format characters are skipped, except
    /// the soft hyphen. A placeholder character's value is used as a level index, and it is
    /// expanded only when that level's unfiltered style is numbered; otherwise nothing is emitted
    /// for it. Literal characters are added only when numbersOnly is false and the filter accepts
    /// them. Returns the smallest of level.Q() and the placeholder levels that were expanded.
    /// </summary>
    private static int BuildLevelLabel(PUa.ILabelSink sink, WUa labelInfo, ListLevel level, WUh filter, bool numbersOnly)
    {
        if (filter == null)
            filter = PUa.PassThroughFilter.Instance;
        int num1 = level.Q();
        for (int index = 0; index < level.NumberFormat.Length; ++index)
        {
            char num2 = level.NumberFormat[index];
            if (char.GetUnicodeCategory(num2) != UnicodeCategory.Format || num2 == '\u00AD')
            {
                if (ListLevel.Z(num2))
                {
                    if (PUa.I(labelInfo.a(num2).NumberStyle))
                    {
                        string text = PUa.GetLevelNumberText(labelInfo, level, num2, numbersOnly, filter);
                        if (text.Length > 0)
                        {
                            sink.AppendText(text);
                            // The filter is told the sink length after each non-empty number; the
                            // unit is parts for the collector and characters for the text builder.
                            filter.WUhiFd(sink.GetLength());
                        }
                        if (num1 > (int) num2)
                            num1 = (int) num2;
                    }
                }
                else if (!numbersOnly && filter.WUhiFv(num2))
                    sink.AppendChar(num2);
            }
        }
        // The filter picks the final length; the collector ignores SetLength, so this truncation
        // only affects the text builder.
        int num3 = filter.WUhiFc(sink.GetLength());
        sink.SetLength(num3);
        return num1;
    }

    private static string GetLevelNumberText(
        WUa labelInfo,
        ListLevel level,
        int levelIndex,
        bool numbersOnly,
        WUh filter)
    {
        int number = labelInfo.i(levelIndex);
        ListLevel listLevel = labelInfo.a(levelIndex);
        // When c3() is true, the number is omitted entirely.
        if (listLevel.c3())
            return string.Empty;
        NumberStyle style = filter.WUhiFt(listLevel.NumberStyle);
        // A bullet style returns the level's format string as is, after any mapping by the filter.
        if (style == NumberStyle.Bullet)
            return listLevel.NumberFormat;
        // Arabic is forced when only numbers are wanted, or for a legal level with a numbered
        // style other than LeadingZero.
        if (numbersOnly || level.IsLegal && PUa.I(style) && style != NumberStyle.LeadingZero)
            style = NumberStyle.Arabic;
        return zUb.c(number, style, listLevel.d3(), true, labelInfo.s());
    }

    /// <summary>
    /// Builds the current level's label as one string, with literal characters included.
    /// </summary>
    internal static string M(WUa labelInfo, WUh filter)
    {
        PUa.LabelTextBuilder builder = PUa.CreateTextBuilder();
        PUa.BuildLevelLabel(builder, labelInfo, labelInfo.Q(), filter, false);
        return builder.ToString();
    }

    private static PUa.LabelTextBuilder CreateTextBuilder() => new PUa.LabelTextBuilder();

    private static PUa.LabelPartsCollector CreatePartsCollector() => new PUa.LabelPartsCollector();

    /// <summary>
    /// Only None and Bullet count as unnumbered.
    /// </summary>
    internal static bool I(NumberStyle style)
    {
        switch (style)
        {
            case NumberStyle.None:
            case NumberStyle.Bullet:
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Undetermined only occurs inside GetStateFromContent, and GetLabelState resolves it before
    /// returning.
    /// </summary>
    private enum LabelState
    {
        Undetermined = 0,
        HasLabel = 1,
        PageBreaksOnly = 2,
        NoLabel = 3,
    }

    /// <summary>
    /// Singleton identity filter: it accepts every character, keeps every style and never changes
    /// the length.
    /// </summary>
    private sealed class PassThroughFilter : WUh
    {
        private PassThroughFilter()
        {
        }

        internal static readonly WUh Instance = new PUa.PassThroughFilter();

        public void WUhiFd(int length)
        {
        }

        public bool WUhiFv(char c) => true;

        public int WUhiFc(int length) => length;

        public NumberStyle WUhiFt(NumberStyle style) => style;
    }

    /// <summary>
    /// Each appended piece becomes its own element, so one expanded number stays one element
    /// however long it is.
    /// </summary>
    private sealed class LabelPartsCollector : PUa.ILabelSink
    {
        private readonly List<string> parts = new List<string>();

        public LabelPartsCollector()
        {
        }

        internal string[] v() => this.parts.ToArray();

        void PUa.ILabelSink.AppendChar(char c) => this.parts.Add(c.ToString());

        void PUa.ILabelSink.AppendText(string text) => this.parts.Add(text);

        int PUa.ILabelSink.GetLength() => this.parts.Count;

        void PUa.ILabelSink.SetLength(int length)
        {
        }
    }

    private sealed class LabelTextBuilder : PUa.ILabelSink
    {
        private readonly StringBuilder builder = new StringBuilder();

        public LabelTextBuilder()
        {
        }

        public override string ToString() => this.builder.ToString();

        void PUa.ILabelSink.AppendChar(char c) => this.builder.Append(c);

        void PUa.ILabelSink.AppendText(string text) => this.builder.Append(text);

        int PUa.ILabelSink.GetLength() => this.builder.Length;

        void PUa.ILabelSink.SetLength(int length) => this.builder.Length = length;
    }

    /// <summary>
    /// GetLength and SetLength work in the sink's own units, which are parts or characters
    /// depending on the implementation.
    /// </summary>
    private interface ILabelSink
    {
        void AppendChar(char c);

        void AppendText(string text);

        int GetLength();

        void SetLength(int length);
    }
}
