/*
 * Decides where a word that crosses a layout line may be split by a hyphen. TryBreak moves a
 * NodeNavigator2 backwards to the last allowed break that still fits the width. FindHyphenPosition
 * scans forward from a position for the first allowed break. Both first require CanHyphenate.
 * GetHyphenation then rebuilds the word (ExtractWord finds its start, CollectWord gathers its
 * text), picks a Hyphenator for its language and returns the sbc result. Entries of that result's
 * dwll() for which MathUtil.efpg holds mark break points.
 */
using System;
using System.Text;

internal sealed class HyphenationFinder
{
    private NodeNavigator2 navigator;
    private LayoutNode2 line;
    private TabLayoutEngine tabEngine;
    private int availableWidth;

    /// <summary>
    /// Returns false without touching the navigator when the entity under it cannot be hyphenated.
    /// Otherwise BreakAtHyphen moves the navigator and leaves it at the break, or restores it on
    /// failure.
    /// </summary>
    internal static bool TryBreak(LayoutNode2 line, TabLayoutEngine tabEngine, int availableWidth, NodeNavigator2 navigator, int usedWidth)
    {
        if (!CanHyphenate(navigator.bzdo()))
            return false;
        HyphenationFinder finder = new HyphenationFinder();
        finder.navigator = navigator;
        finder.line = line;
        finder.tabEngine = tabEngine;
        finder.availableWidth = availableWidth;
        return finder.BreakAtHyphen(usedWidth);
    }

    /// <summary>
    /// Only tabEngine and line are set, because nothing FindBreak reaches reads navigator or
    /// availableWidth.
    /// </summary>
    internal static CacheKey4 FindHyphenPosition(LayoutNode2 line, CacheKey4 position, TabLayoutEngine tabEngine)
    {
        if (!CanHyphenate(position.djvh()))
            return null;
        HyphenationFinder finder = new HyphenationFinder();
        finder.tabEngine = tabEngine;
        finder.line = line;
        return finder.FindBreak(position);
    }

    private static bool CanHyphenate(LayoutEntity entity)
    {
        if (entity.IsLeadingTableCell())
            return false;
        LayoutNode2 parent = entity.GetLine();
        return parent.dhez().dyol() && CharWidths.awqh(entity.EntityKind) && !HasTooManyConsecutiveHyphens(parent, parent.dejv().eedz());
    }

    /// <summary>
    /// A limit of 0 turns the check off. Otherwise each of the limit lines before this one, walked
    /// through dhfc(), must be in the same container and have a dhfg entity whose text ends with
    /// the marker string. Any miss returns false. Example: with limit 2 and both previous lines
    /// qualifying, the result is true, so CanHyphenate refuses this line.
    /// </summary>
    private static bool HasTooManyConsecutiveHyphens(LayoutNode2 line, int limit)
    {
        if (limit == 0)
            return false;
        CellItem story = line.GetContainer();
        LayoutNode2 previous = line.dhfc();
        for (int index = 0; index < limit; ++index)
        {
            if (previous == null || previous.GetContainer() != story)
                return false;
            LayoutEntity paragraph = NodeNavigator2.bzdi(previous.dhfg());
            if (!StringHelper.IsValid(paragraph.Text) || !paragraph.Text.EndsWith(StringTable2.Lookup(-2076875419), StringComparison.Ordinal))
                return false;
            previous = previous.dhfc();
        }
        return true;
    }

    /// <summary>
    /// Tests indices from firstPart + secondPart - 1 up to the word length. A new navigator placed
    /// at the position steps forward once per index, and its position is returned at the first
    /// index where efpg holds. Example: firstPart 3, secondPart 0 and a 7-letter word test indices
    /// 2 to 6.
    /// </summary>
    private CacheKey4 FindBreak(CacheKey4 position)
    {
        int anInt;
        int index1;
        int index2;
        sbc algorithm = this.GetHyphenation(position, out anInt, out index1, out index2);
        if (algorithm == null)
            return null;
        NodeNavigator2 hyphedPosition = new NodeNavigator2(position.djvh(), null);
        hyphedPosition.bzdf(position);
        for (int index3 = anInt + index1 - 1; index3 < index2; ++index3)
        {
            if (MathUtil.efpg((long)algorithm.dwll()[index3]))
                return hyphedPosition.bzdq();
            hyphedPosition.bzdg();
        }
        return null;
    }

    /// <summary>
    /// Tries indices from firstPart + secondPart - 1 down to secondPart. An index qualifies when
    /// efpg holds and width plus FieldNode5.fbvl stays below availableWidth. Unless eeee() is set,
    /// the next element's width must also fit. Each step back first subtracts the current element's
    /// bzdw width, then moves with bzdf, and stops early when bzdv() holds.
    /// </summary>
    private bool BreakAtHyphen(int width)
    {
        int anInt2;
        int anInt3;
        int num;
        sbc algorithm = this.GetHyphenation(navigator.bzdq(), out anInt3, out anInt2, out num);
        if (algorithm == null)
            return false;
        LayoutEntity paragraph = navigator.bzdo();
        int anInt1 = navigator.bzdp();
        bool flag = false;
        for (int index = anInt3 + anInt2 - 1; index >= anInt2; --index)
        {
            if (MathUtil.efpg((long)algorithm.dwll()[index]) && availableWidth > width + FieldNode5.fbvl(line, navigator.bzdo().Document()))
            {
                if (line.dejv().eeee() || availableWidth >= width + GetNextWidth(navigator))
                {
                    flag = true;
                    break;
                }
            }
            width -= navigator.bzdw();
            navigator.bzdf();
            if (navigator.bzdv())
                break;
        }
        // No break was found, so the navigator is put back at the entity and offset it had on
        // entry.
        if (!flag)
            navigator.bzdf(paragraph, anInt1);
        return flag;
    }

    /// <summary>
    /// Returns null with length 0 in three cases: no word can be extracted, no Hyphenator exists
    /// for the language, or secondPart is 0 while the word starts beyond the width limit.
    /// </summary>
    private sbc GetHyphenation(CacheKey4 position, out int firstPart, out int secondPart, out int length)
    {
        length = 0;
        LanguageId lang;
        LayoutEntity paragraph;
        string localWord = ExtractWord(position, this.GetSettings().eeee(), out firstPart, out secondPart, out lang, out paragraph);
        if (localWord == null)
            return null;
        Hyphenator hypLoader = ZenbeMex.Hyphenation.ffxk(lang, line.aqwz());
        if (hypLoader == null)
            return null;
        if (secondPart == 0 && WordStartsBeyondLimit(paragraph))
            return null;
        length = localWord.Length;
        return hypLoader.Hyphenate(localWord, this.GetSettings().eeee(), this.GetSettings().eedx());
    }

    private static int GetNextWidth(NodeNavigator2 navigator)
    {
        NodeNavigator2 next = new NodeNavigator2(navigator);
        if (next.bzdg())
            return next.bzdw();
        return 0;
    }

    /// <summary>
    /// Walks through GetNext from the position's offset to find the word's start, counting the
    /// characters met. The counts go to firstPart until the walk reaches a line whose aqwy() holds,
    /// and to secondPart after that. Returns null inside an IF field or a leading table cell, at a
    /// boundary, when a hyphen is met while option is false, or on the dsbp() checks.
    /// </summary>
    private static string ExtractWord(CacheKey4 position, bool option, out int firstPart, out int secondPart, out LanguageId lang, out LayoutEntity wordStart)
    {
        wordStart = null;
        LayoutEntity paragraph = position.djvh();
        lang = LanguageId.LanguageNotSet;
        firstPart = 0;
        secondPart = 0;
        FieldMarker section = paragraph.GetEnclosingField();
        if (section != null && !IsHyphenatableField(section.GetFieldType()))
            return null;
        if (paragraph.IsLeadingTableCell())
            return null;
        if (IsWordBoundary(paragraph, section))
            return null;
        int num1 = 0;
        int num2 = position.djvi();
        bool flag = false;
        LayoutNode2 currentLine = paragraph.GetLine();
        int num3;
        while (true)
        {
            if (!(paragraph is FieldNode5))
            {
                if (paragraph.EntityKind == 11284 || paragraph.EntityKind == 11285)
                    num3 = 0;
                else
                    num3 = paragraph.Text.Substring(0, num2 + 1).LastIndexOf('-');
                if (num3 >= 0 && !option)
                    return null;
                // A hyphen exactly at the offset ends the walk. Otherwise the word starts after
                // the last hyphen. Example: text "co-operate" at offset 7 with option true gives
                // last hyphen 2, start 3, adds 5 to the count and stops.
                if (num3 != num2)
                {
                    wordStart = paragraph;
                    num1 = num3 + 1;
                    if (flag)
                        secondPart += num2 - num1 + 1;
                    else
                        firstPart += num2 - num1 + 1;
                    if (num1 > 0)
                        break;
                }
                else
                    break;
            }
            paragraph = NodeNavigator2.bzdi(paragraph.GetNext());
            if (!IsWordBoundary(paragraph, section))
            {
                if (!paragraph.IsLeadingTableCell())
                {
                    // Only the first change of line matters. A line with aqwy() switches counting
                    // to secondPart for good, and any other line just becomes the current line.
                    if (!flag && currentLine != paragraph.GetLine())
                    {
                        if (paragraph.GetLine().aqwy())
                            flag = true;
                        else
                            currentLine = paragraph.GetLine();
                    }
                    num2 = paragraph.Text.Length - 1;
                    continue;
                }
                else
                    return null;
            }
            else
                break;
        }
        if (wordStart == null)
            return null;
        if (wordStart.Document().dsbp() & option)
            return null;
        lang = (LanguageId)wordStart.GetLevel();
        LayoutEntity endPara;
        string str2 = CollectWord(wordStart, num1, out endPara);
        if (endPara.Document().dsbp() && !option)
            return null;
        return str2;
    }

    internal static string GetWord(LayoutEntity start, int offset)
    {
        return CollectWord(start, offset, out LayoutEntity _);
    }

    /// <summary>
    /// Gathers text from start at offset through GetPrev. It stops when a hyphen or an earlier end
    /// cuts an entity's text short, at a boundary, or, when eedq() holds, where a table cell would
    /// be crossed. last ends at the last entity walked through completely, or at start. Example:
    /// "ab-cd" at offset 0 yields "ab".
    /// </summary>
    private static string CollectWord(LayoutEntity start, int offset, out LayoutEntity last)
    {
        LayoutEntity paragraph = start;
        last = start;
        int index = start.Text.Length - 1;
        StringBuilder stringBuilder = new StringBuilder();
        FieldMarker section = start.GetEnclosingField();
        bool flag = paragraph.dejv().eedq();
        while (true)
        {
            if (!(paragraph is FieldNode5))
            {
                int num = paragraph.Text.Substring(offset, index - offset + 1).IndexOf('-');
                if (num >= 0)
                    index = offset + num - 1;
                stringBuilder.Append(paragraph.Text, offset, index - offset + 1);
                if (index < paragraph.Text.Length - 1)
                    break;
            }
            last = paragraph;
            paragraph = NodeNavigator2.bzdh(paragraph.GetPrev());
            if (!IsWordBoundary(paragraph, section) && (!flag || (!paragraph.IsTableCell() && last.IsTableCell() == paragraph.IsTableCell())))
            {
                offset = 0;
                index = paragraph.Text.Length - 1;
            }
            else
                break;
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// A null entity, a kind that awqh rejects or a different enclosing field counts as a boundary.
    /// Otherwise only kind 9244 does.
    /// </summary>
    private static bool IsWordBoundary(LayoutEntity entity, FieldMarker field)
    {
        if (entity != null && CharWidths.awqh(entity.EntityKind) && entity.GetEnclosingField() == field)
            return entity.EntityKind == 9244;
        return true;
    }

    internal static bool IsHyphenatableField(ZenbeMex.Fields.FieldType fieldType)
    {
        return fieldType != ZenbeMex.Fields.FieldType.FieldIf;
    }

    /// <summary>
    /// Never applies when eeee() is set. The limit is the container width, less fkoi and fkok for a
    /// cell, less dhez().dynu().ddde() and eedy(). Example: 1000 - 40 - 60 - 100 = 800, so a start
    /// measured at 850 returns true.
    /// </summary>
    private bool WordStartsBeyondLimit(LayoutEntity wordStart)
    {
        if (this.GetSettings().eeee())
            return false;
        int inCellWidth = line.GetContainer().Width();
        if (line.GetContainer().Kind() == LayoutElementKinds.Cell)
        {
            CellNode cell = (CellNode) line.GetContainer();
            inCellWidth -= cell.fkoi + cell.fkok;
        }
        int left = inCellWidth - line.dhez().dynu().ddde();
        int num1 = MeasureUpTo(wordStart);
        int num2 = num1 <= 0 ? 1 : 0;
        int num3 = left - this.GetSettings().eedy();
        return num2 == 0 && num1 > num3;
    }

    /// <summary>
    /// Sums widths backwards from line.dhfd() up to but not including target. A leader tab counts
    /// as its saved position in tabEngine. target must lie on that path.
    /// </summary>
    private int MeasureUpTo(LayoutEntity target)
    {
        int num = 0;
        for (LayoutEntity entity = line.dhfd(); entity != target; entity = entity.GetPrev())
        {
            LeaderTabElement tab = entity as LeaderTabElement;
            num += tab == null ? entity.Width() : tabEngine.GetSavedPosition(tab);
        }
        return num;
    }

    private BodyHelper GetSettings()
    {
        return line.dejv();
    }
}
