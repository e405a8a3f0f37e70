/*
 * Walks a document and, for each paragraph with list information, sorts its label into a urc kind,
 * lets the subclass turn paragraph and kind into a ListLabelKind through BuildMarker, and stores
 * the result in the ListInfoMap under the list's ListId. Paragraphs whose evto() is false return
 * Continue at once without reaching the base visitor. Subclasses use IsPlainMarker and
 * SupportsListNumbering to consult the HtmlSaveOptions given to the constructor.
 */
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Saving;

internal abstract class ListMarkerVisitor : DocumentVisitor
{
    /// <summary>
    /// Created in the constructor, the only place SetTracker is called.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ListInfoMap tracker;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly HtmlSaveOptions saveOptions;

    protected abstract ListLabelKind BuildMarker(Paragraph paragraph, urc kind);

    protected ListMarkerVisitor(HtmlSaveOptions options)
    {
        saveOptions = options;
        SetTracker(new ListInfoMap());
    }

    public override VisitorAction VisitParagraphStart(Paragraph paragraph)
    {
        ParagraphListInfo listInfo = ParagraphListInfo.evtl(paragraph);
        if (!listInfo.evto())
        {
            return VisitorAction.Continue;
        }
        urc kind = ClassifyLabel(listInfo);
        ListLabelKind label = BuildMarker(paragraph, kind);
        GetTracker().exoh(listInfo.evtm().ListId, label);
        return base.VisitParagraphStart(paragraph);
    }

    /// <summary>
    /// Only Symbol and FirstLevelDotted labels can be plain. FirstLevelDotted is refused when
    /// saveOptions.fibq() is true, and either kind is refused when the label font has an underline,
    /// strikethrough or double strikethrough.
    /// </summary>
    protected bool IsPlainMarker(Paragraph paragraph, urc kind)
    {
        switch (kind)
        {
        case urc.Symbol:
        case urc.FirstLevelDotted:
            if (kind == urc.FirstLevelDotted && saveOptions.fibq())
            {
                return false;
            }
            Font font = ParagraphListInfo.evtl(paragraph).evtl();
            if (font.Underline != Underline.None || font.StrikeThrough || font.DoubleStrikeThrough)
            {
                return false;
            }
            return true;
        default:
            return false;
        }
    }

    /// <summary>
    /// Numbering is turned off only for MHTML output.
    /// </summary>
    protected bool SupportsListNumbering()
    {
        if (saveOptions.SaveFormat == SaveFormat.Mhtml)
        {
            return false;
        }
        return true;
    }

    protected ListInfoMap GetTracker()
    {
        return tracker;
    }

    private void SetTracker(ListInfoMap map)
    {
        tracker = map;
    }

    /// <summary>
    /// Checks run in order and the first hit wins: None when evtp() is false; Symbol for one of
    /// three single characters whose mapped symbol and font name pass StringHelper.dwlh; Decimal or
    /// DecimalPeriod when no character is a level placeholder and dwlf(format) holds, DecimalPeriod
    /// only for a one-character format; then FirstLevelDotted, MultiLvlList, MultiLvlMixed or
    /// OtherNumberedList.
    /// </summary>
    private static urc ClassifyLabel(ParagraphListInfo info)
    {
        List list = info.evtm();
        ListLevel level = info.evtn();
        string format = level.NumberFormat;
        if (!info.evtp())
        {
            return urc.None;
        }
        if (format.Length == 1 && (format[0] == '\uf0b7' || format[0] == 'o' || format[0] == '\uf0a7'))
        {
            string symbol = ListFactory.MapBulletSymbol(format[0]);
            ThemeFontReference fontReference = level.fgnw().dhdl();
            // A theme font reference yields no name, so dwlh then receives null.
            string fontName = fontReference != null && !fontReference.IsThemeReference() ? fontReference.GetName() : null;
            if (StringHelper.dwlh(symbol, fontName))
            {
                return urc.Symbol;
            }
        }
        bool flag = false;
        foreach (char value in format)
        {
            if (ListLevel.fgnj(value))
            {
                flag = true;
                break;
            }
        }
        if (!flag && StringHelper.dwlf(format))
        {
            if (format.Length != 1)
            {
                return urc.Decimal;
            }
            return urc.DecimalPeriod;
        }
        // Each placeholder's character code is used directly as a level index, both into
        // ListLevels and into this nine-slot array of numbers. num advances only for levels that
        // are neither None nor Bullet, so it walks evtt() in step with the numbered placeholders.
        int[] array = new int[9];
        int num = 0;
        foreach (char c in format)
        {
            if (ListLevel.fgnj(c))
            {
                int index = c;
                ListLevel listLevel = list.ListLevels[index];
                if (listLevel.NumberStyle != NumberStyle.None && listLevel.NumberStyle != NumberStyle.Bullet)
                {
                    int num2 = FormatHelper.ParseIntInvariant(info.evtt()[num]);
                    array[index] = num2;
                    num++;
                }
            }
        }
        // Example: the level's own placeholder followed by '.' on an Arabic level is
        // FirstLevelDotted; a letter level qualifies only while its number is 26 or less.
        if (format.Length == 2 && format[0] == level.fgnm() && format[1] == '.' && IsCountableStyle(level, array))
        {
            return urc.FirstLevelDotted;
        }
        bool flag2 = true;
        foreach (char c2 in format)
        {
            if (ListLevel.fgnj(c2) && !IsSupportedStyle(list.ListLevels[c2], array))
            {
                flag2 = false;
            }
        }
        // Formats with placeholders become MultiLvlList when every placeholder level has a
        // supported style and MultiLvlMixed otherwise; a placeholder-free format that failed dwlf
        // ends as OtherNumberedList.
        if (flag)
        {
            if (!flag2)
            {
                return urc.MultiLvlMixed;
            }
            return urc.MultiLvlList;
        }
        return urc.OtherNumberedList;
    }

    /// <summary>
    /// Arabic and both Roman styles always count; letter styles count only while the number stored
    /// at index fgnm() is at most 26, so a lowercase-letter level at 27 fails.
    /// </summary>
    private static bool IsCountableStyle(ListLevel level, int[] values)
    {
        if (level.NumberStyle == NumberStyle.Arabic || level.NumberStyle == NumberStyle.LowercaseRoman || level.NumberStyle == NumberStyle.UppercaseRoman)
        {
            return true;
        }
        if ((level.NumberStyle == NumberStyle.LowercaseLetter || level.NumberStyle == NumberStyle.UppercaseLetter) && values[level.fgnm()] <= 26)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds None and LeadingZero to the countable styles.
    /// </summary>
    private static bool IsSupportedStyle(ListLevel level, int[] values)
    {
        if (IsCountableStyle(level, values))
        {
            return true;
        }
        if (level.NumberStyle == NumberStyle.None || level.NumberStyle == NumberStyle.LeadingZero)
        {
            return true;
        }
        return false;
    }
}
