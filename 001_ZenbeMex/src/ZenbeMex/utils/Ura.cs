/*
 * Decides whether a paragraph's list label should be built, and builds label text from a list's
 * level number patterns. a classifies the paragraph through GetUpdateMode and, for Update, takes
 * the tracker's numbers for its list and level and writes trailing and leading symbol arrays to
 * ListLabel; other modes call N instead. Label text comes from VisitListLabelPatternParts, which
 * walks a level's NumberFormat and feeds number text and literal characters to a visitor:
 * SplitLabelVisitor keeps each piece separately, while StringBuilderLabelVisitor joins them and
 * honours the restarter's final position. Edits made under the Original view are repeated for
 * Final.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ZenbeMex;
using ZenbeMex.Lists;


namespace ZenbeMex.utils;
internal static class Ura
{
    internal static bool a(Paragraph paragraph, Yra tracker, RevisionsView view)
    {
        asa listLevelNumbers = null;
        Ura.LabelUpdateMode listLevelUpdateMode = Ura.GetUpdateMode(paragraph, view);
        List list = paragraph.Document.Lists.GetListByListId((int)paragraph.ea(1120, view));

        // A list id with no matching list disables the update even when GetUpdateMode chose one.
        if (list == null)
        {
            listLevelUpdateMode = Ura.LabelUpdateMode.None;
        }

        if (listLevelUpdateMode != Ura.LabelUpdateMode.None)
        {
            int listLevelIndex = (int)paragraph.ea(1110, view);

            // This runs for PageBreakOnly too, so the tracker is asked for numbers even when no
            // label is written.
            listLevelNumbers = tracker.c(list, listLevelIndex);
            listLevelNumbers.r(paragraph.ParagraphBreakFont.LocaleId);

            if (listLevelUpdateMode == LabelUpdateMode.Update)
            {
                string[] trailingLevelSymbols = Ura.GetLevelSymbols(listLevelNumbers, false);
                // The leading array passes ignoreNotContinuousLevels as true, which drops literal
                // characters and forces Arabic numbers.
                string[] leadingLevelSymbols = Ura.GetLevelSymbols(listLevelNumbers, true);

                paragraph.ListLabel.j(trailingLevelSymbols,
                    leadingLevelSymbols,
                    listLevelNumbers.k(),
                    view);

                if (view == RevisionsView.Original)
                {
                    paragraph.ListLabel.j(trailingLevelSymbols,
                        leadingLevelSymbols,
                        listLevelNumbers.k(),
                        RevisionsView.Final);
                }

                return true;
            }
        }

        paragraph.N(view);

        if (view == RevisionsView.Original)
        {
            paragraph.N(RevisionsView.Final);
        }

        // True for Update and PageBreakOnly, false for None; NoText never reaches here because
        // GetUpdateMode replaces it.
        return listLevelUpdateMode != Ura.LabelUpdateMode.None;
    }

    internal static bool b(Paragraph paragraph, RevisionsView view)
    {
        Ura.LabelUpdateMode listLevelUpdateMode = Ura.GetUpdateMode(paragraph, view);
        // Since GetUpdateMode never returns NoText, this is true only for Update.
        return listLevelUpdateMode != Ura.LabelUpdateMode.PageBreakOnly && listLevelUpdateMode != Ura.LabelUpdateMode.None;
    }

    private static Ura.LabelUpdateMode GetUpdateMode(Paragraph paragraph, RevisionsView view)
    {
        if (view == RevisionsView.Final && paragraph.IsDeleteRevision)
        {
            return Ura.LabelUpdateMode.None;
        }
        else if (view == RevisionsView.Original && paragraph.IsInsertRevision)
        {
            return Ura.LabelUpdateMode.None;
        }

        // Paragraph is not associated with any list.
        int listId = (int)paragraph.ea(1120, view);
        // A list id of 0, or a cell paragraph where E().i().i() holds, gets no label.
        if (listId == 0 || (paragraph.IsInCell && paragraph.E().i().i()))
        {
            return Ura.LabelUpdateMode.None;
        }

        Ura.LabelUpdateMode listLevelUpdateMode = Ura.GetTextMode(paragraph);
        if (listLevelUpdateMode == Ura.LabelUpdateMode.NoText)
        {
            // A paragraph with no text keeps its label unless it ends a section that is not the
            // document's last and wva.u rejects its parent.
            listLevelUpdateMode = paragraph.IsEndOfSection && !paragraph.IsEndOfDocument && !wva.u(paragraph.ParentNode) ? Ura.LabelUpdateMode.None : Ura.LabelUpdateMode.Update;
        }
        return listLevelUpdateMode;
    }

    private static Ura.LabelUpdateMode GetTextMode(Paragraph paragraph)
    {
        Ura.LabelUpdateMode paragraphText = Ura.LabelUpdateMode.NoText;

        // Bookmark and editable-range markers are ignored, and any other non-run node forces
        // Update at once. Example: a lone run of '\f' outside a cell, with SplitPgBreakAndParaMark
        // off and VO.d true for it, gives PageBreakOnly.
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
                    {
                        string text = ((Run)node).Text;
                        if (VO.d(text))
                        {
                            if (Ura.IsAlwaysCounted(paragraph) || Ura.ContainsNonPageBreak(text))
                            {
                                return Ura.LabelUpdateMode.Update;
                            }

                            paragraphText = Ura.LabelUpdateMode.PageBreakOnly;
                        }
                        break;
                    }
                default:
                    {
                        return Ura.LabelUpdateMode.Update;
                    }
            }
        }

        return paragraphText;
    }

    /// <summary>
    /// Page-break-only text still counts as text inside a cell or when SplitPgBreakAndParaMark is
    /// set.
    /// </summary>
    private static bool IsAlwaysCounted(Paragraph paragraph)
    {
        if (paragraph.IsInCell)
        {
            return true;
        }

        if (paragraph.Document.ca().Ha.SplitPgBreakAndParaMark)
        {
            return true;
        }

        return false;
    }

    private static bool ContainsNonPageBreak(string text)
    {
        foreach (char symbol in text)
        {
            if (symbol != '\f')
            {
                return true;
            }
        }

        return false;
    }

    private static string[] GetLevelSymbols(asa levelNumbers, bool ignoreNotContinuousLevels)
    {
        int start;
        string[] symbols = Ura.GetLabelParts(levelNumbers, levelNumbers.E(), null, ignoreNotContinuousLevels, out start);
        return symbols;
    }

    internal static string h(asa levelNumbers, Ofa restarter, string separator)
    {
        return Ura.i(levelNumbers, 0, restarter, separator);
    }

    internal static string i(asa levelNumbers, int lowestLevel, Ofa restarter, string separator)
    {
        StringBuilder builder = new StringBuilder();
        // limit starts above the top level and drops to the lowest level each added label
        // references, so lower levels already covered are not repeated. Example: x() is 2 and
        // level 2's pattern uses level 0, so limit becomes 0 and levels 1 and 0 are skipped.
        int limit = levelNumbers.x() + 1;

        for (int level = levelNumbers.x(); level >= lowestLevel; level--)
        {
            if (level < limit && Ura.IsLevelVisible(levelNumbers, level))
            {
                ListLevel listLevel = levelNumbers.F(level);
                int start;
                string text = Ura.GetLevelLabel(levelNumbers, listLevel, restarter, out start);

                // The last character is dropped when text ends with the iEb.i(-612993994) suffix
                // and the label built so far starts with '('.
                if (text.EndsWith(iEb.i(-612993994), StringComparison.Ordinal) && builder.Length > 0 && builder[0] == '(')
                {
                    text = text.Remove(text.Length - 1);
                }

                // The separator goes only between pieces, never before the first or after the
                // last.
                if (!string.IsNullOrEmpty(separator) && builder.Length != 0)
                {
                    builder.Insert(0, separator);
                }

                builder.Insert(0, text);

                if (start < limit)
                {
                    limit = start;
                }
            }
        }

        return builder.ToString();
    }

    private static bool IsLevelVisible(asa levelNumbers, int level)
    {
        // lowerLevelsMask has one bit for each level below level: level 2 gives 511 >> 7 = 3, bits
        // 0 and 1, and level 0 gives 0, so level 0 always passes.
        int lowerLevelsMask = 511 >> (9 - level);
        int levelBit = 1 << level;

        if (rd.i(levelNumbers.A(), levelBit))
        {
            return true;
        }

        // Without the level's own bit, the level shows only when none of the lower levels' bits is
        // set in A().
        return (levelNumbers.A() & lowerLevelsMask) == 0;
    }

    private static string GetLevelLabel(asa levelNumbers, ListLevel listLevel, Ofa restarter, out int start)
    {
        string[] parts = Ura.GetLabelParts(levelNumbers, listLevel, restarter, false, out start);
        return Nc.Q(parts);
    }

    private static string[] GetLabelParts(asa levelNumbers, ListLevel listLevel, Ofa restarter, bool ignoreNotContinuousLevels, out int start)
    {
        SplitLabelVisitor visitor = Ura.CreateSplitVisitor();
        start = Ura.VisitListLabelPatternParts(visitor, levelNumbers, listLevel, restarter, ignoreNotContinuousLevels);
        return visitor.GetParts();
    }

    private static int VisitListLabelPatternParts(ILabelPartVisitor visitor, asa levelNumbers,
                                                  ListLevel listLevel, Ofa restarter, bool ignoreNotContinuousLevels)
    {
        if (restarter == null)
        {
            restarter = RestarterNothing.Default;
        }

        // start begins at listLevel.D() and is lowered to each numbered level the pattern
        // references; i uses it as the new limit.
        int start = listLevel.D();
        for (int i = 0; i < listLevel.NumberFormat.Length; i++)
        {
            char c = listLevel.NumberFormat[i];

            // Unicode format characters are skipped, except the soft hyphen U+00AD.
            if (char.GetUnicodeCategory(c) != UnicodeCategory.Format || c == '\u00ad')
            {
                if (ListLevel.X(c))
                {
                    ListLevel patternLevel = levelNumbers.F(c);
                    // Levels whose style is None or Bullet contribute neither text nor a lower
                    // start.
                    if (Ura.r(patternLevel.NumberStyle))
                    {
                        string text = Ura.GetLevelNumberText(levelNumbers, listLevel, c, ignoreNotContinuousLevels, restarter);

                        if (text.Length > 0)
                        {
                            visitor.AppendText(text);
                            // The position after each non-empty number is reported to the
                            // restarter, whose Ofa1RIc result at the end sets the visitor's final
                            // position.
                            restarter.Ofa1RIa(visitor.GetPosition());
                        }

                        if (start > c)
                        {
                            start = c;
                        }
                    }
                }
                else if (!ignoreNotContinuousLevels && restarter.Ofa1RIb(c))
                {
                    visitor.AppendChar(c);
                }
            }
        }

        // RestarterNothing returns the position unchanged and SplitLabelVisitor ignores
        // SetPosition, so only another restarter used with the join visitor can cut the output.
        visitor.SetPosition(restarter.Ofa1RIc(visitor.GetPosition()));
        return start;
    }

    private static string GetLevelNumberText(asa levelNumbers, ListLevel listLevel, int level, bool forceArabic, Ofa restarter)
    {
        int containigSeriesStartFromLevel = levelNumbers.B(level);
        ListLevel listLevelPattern = levelNumbers.F(level);

        // A pattern level whose aa() holds yields empty text, which the caller then does not
        // append.
        if (listLevelPattern.aa())
        {
            return string.Empty;
        }

        NumberStyle numberStyle = restarter.Ofa1RId(listLevelPattern.NumberStyle);

        // A bullet style, after the restarter's mapping, returns the pattern level's NumberFormat
        // as is.
        if (numberStyle == NumberStyle.Bullet)
        {
            return listLevelPattern.NumberFormat;
        }

        // Legal levels render any numbered style except LeadingZero as Arabic.
        if (forceArabic || (listLevel.IsLegal && Ura.r(numberStyle) && numberStyle != NumberStyle.LeadingZero))
        {
            numberStyle = NumberStyle.Arabic;
        }

        return Pva.c(containigSeriesStartFromLevel, numberStyle, listLevelPattern.Y(), true, levelNumbers.z());
    }

    internal static string o(asa levelNumbers, Ofa restarter)
    {
        StringBuilderLabelVisitor visitor = Ura.CreateJoinVisitor();
        Ura.VisitListLabelPatternParts(visitor, levelNumbers, levelNumbers.E(), restarter, false);
        return visitor.ToString();
    }

    private static StringBuilderLabelVisitor CreateJoinVisitor()
    {
        return new StringBuilderLabelVisitor();
    }

    private static SplitLabelVisitor CreateSplitVisitor()
    {
        return new SplitLabelVisitor();
    }

    internal static bool r(NumberStyle numberStyle)
    {
        return numberStyle != NumberStyle.None && numberStyle != NumberStyle.Bullet;
    }

    private enum LabelUpdateMode
    {
        NoText,
        Update,
        PageBreakOnly,
        None
    }

    private interface ILabelPartVisitor
    {
        void AppendChar(char symbol);
        void AppendText(string text);
        int GetPosition();
        void SetPosition(int position);
    }

    private sealed class RestarterNothing : Ofa
    {
        private RestarterNothing() { }
        internal static readonly Ofa Default = new RestarterNothing();

        public void Ofa1RIa(int a) { }

        public bool Ofa1RIb(char a)
        {
            return true;
        }

        public int Ofa1RIc(int a)
        {
            return a;
        }

        public NumberStyle Ofa1RId(NumberStyle a)
        {
            return a;
        }
    }

    private sealed class StringBuilderLabelVisitor : ILabelPartVisitor
    {
        private readonly StringBuilder builder = new StringBuilder();

        public StringBuilderLabelVisitor()
        {
        }

        public override string ToString()
        {
            return this.builder.ToString();
        }

        void ILabelPartVisitor.AppendChar(char symbol)
        {
            this.builder.Append(symbol);
        }

        void ILabelPartVisitor.AppendText(string text)
        {
            this.builder.Append(text);
        }

        int ILabelPartVisitor.GetPosition()
        {
            return this.builder.Length;
        }

        void ILabelPartVisitor.SetPosition(int position)
        {
            this.builder.Length = position;
        }
    }

    private sealed class SplitLabelVisitor : ILabelPartVisitor
    {
        private readonly List<string> parts = new List<string>();

        public SplitLabelVisitor()
        {
        }

        internal string[] GetParts()
        {
            return this.parts.ToArray();
        }

        void ILabelPartVisitor.AppendChar(char symbol)
        {
            // Each literal character becomes its own part, and GetPosition is the part count.
            this.parts.Add(symbol.ToString());
        }

        void ILabelPartVisitor.AppendText(string text)
        {
            this.parts.Add(text);
        }

        int ILabelPartVisitor.GetPosition()
        {
            return this.parts.Count;
        }

        void ILabelPartVisitor.SetPosition(int position)
        {
        }
    }
}
