/// <summary>
/// Converts between document attribute strings and the library's enum values, with a Parse and a
/// Format method for each enum. Each Parse method compares its input against tokens fetched from
/// StringTable2 by integer key, in a fixed order, and returns the first match; when nothing matches
/// it returns a fixed default. Each Format method switches on the enum and fetches the token for
/// that value, returning string.Empty for any value it has no case for. A Parse and its Format use
/// the same keys, and several keys are shared across enums, such as -2076936680 for None and
/// -2076873741 for Center, so changing one table entry changes every converter that uses it. Some
/// Format methods take a legacy, bidi or compatibility flag that chooses between two spellings, and
/// the matching Parse method accepts either one; the paragraph and tab parsers also report
/// logical-direction tokens to a ParseState3.
/// </summary>
internal static class DocumentValueConverter
{
    /// <summary>
    /// Checks the input against five tokens in order and returns the matching LineDisplayMode.
    /// String == is an ordinal, case-sensitive comparison, so input that differs only in case
    /// matches no token and, like any other unmatched input, yields None.
    /// </summary>
    internal static LineDisplayMode ParseLineRange(string value)
    {
        if (value == StringTable2.Lookup(-2076272302))
            return LineDisplayMode.AllLines;
        if (value == StringTable2.Lookup(-2076272317))
            return LineDisplayMode.FirstAndLastLine;
        if (value == StringTable2.Lookup(-2076272268))
            return LineDisplayMode.FirstLineOnly;
        if (value == StringTable2.Lookup(-2076272232))
            return LineDisplayMode.LastLineOnly;
        if (value == StringTable2.Lookup(-2076936680))
            return LineDisplayMode.None;
        return LineDisplayMode.None;
    }

    /// <summary>
    /// Writes each LineDisplayMode with the key that ParseLineRange checks for it; a value outside
    /// the five cases, such as an integer cast to LineDisplayMode, returns string.Empty.
    /// </summary>
    internal static string FormatLineRange(LineDisplayMode value)
    {
        switch (value)
        {
            case LineDisplayMode.AllLines:
                return StringTable2.Lookup(-2076272302);
            case LineDisplayMode.FirstAndLastLine:
                return StringTable2.Lookup(-2076272317);
            case LineDisplayMode.FirstLineOnly:
                return StringTable2.Lookup(-2076272268);
            case LineDisplayMode.LastLineOnly:
                return StringTable2.Lookup(-2076272232);
            case LineDisplayMode.None:
                return StringTable2.Lookup(-2076936680);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Two different tokens, keys -2076272198 and -2076272214, both map to TopBottom, so either
    /// spelling is accepted on read; unmatched input yields WrapType.None.
    /// </summary>
    internal static ZenbeMex.Drawing.WrapType ParseWrapType(string value)
    {
        if (value == StringTable2.Lookup(-2076768867))
            return ZenbeMex.Drawing.WrapType.Inline;
        if (value == StringTable2.Lookup(-2076272198))
            return ZenbeMex.Drawing.WrapType.TopBottom;
        if (value == StringTable2.Lookup(-2076272214))
            return ZenbeMex.Drawing.WrapType.TopBottom;
        if (value == StringTable2.Lookup(-2076261922))
            return ZenbeMex.Drawing.WrapType.Square;
        if (value == StringTable2.Lookup(-2076261985))
            return ZenbeMex.Drawing.WrapType.Tight;
        if (value == StringTable2.Lookup(-2076262005))
            return ZenbeMex.Drawing.WrapType.Through;
        if (value == StringTable2.Lookup(-2076936680))
            return ZenbeMex.Drawing.WrapType.None;
        return ZenbeMex.Drawing.WrapType.None;
    }

    /// <summary>
    /// isLegacy only matters for TopBottom: true writes the -2076272198 token and false writes the
    /// -2076272214 token, and ParseWrapType reads either one back as TopBottom. Inline's key
    /// -2076768867 is also used for BaselineAlignment.Auto, LineSpacingRule.Multiple and
    /// HeightRule.Auto.
    /// </summary>
    internal static string FormatWrapType(ZenbeMex.Drawing.WrapType value, bool isLegacy)
    {
        switch (value)
        {
            case ZenbeMex.Drawing.WrapType.Inline:
                return StringTable2.Lookup(-2076768867);
            case ZenbeMex.Drawing.WrapType.TopBottom:
                if (!isLegacy)
                    return StringTable2.Lookup(-2076272214);
                return StringTable2.Lookup(-2076272198);
            case ZenbeMex.Drawing.WrapType.Square:
                return StringTable2.Lookup(-2076261922);
            case ZenbeMex.Drawing.WrapType.Tight:
                return StringTable2.Lookup(-2076261985);
            case ZenbeMex.Drawing.WrapType.Through:
                return StringTable2.Lookup(-2076262005);
            case ZenbeMex.Drawing.WrapType.None:
                return StringTable2.Lookup(-2076936680);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Accepts three tokens; the Margin key -2076936589 is the same one the relative-position
    /// parsers use for Margin. Anything else yields None.
    /// </summary>
    internal static ZenbeMex.DropCapPosition ParseDropCapPosition(string dropCapPosition)
    {
        if (dropCapPosition == StringTable2.Lookup(-2076936680))
            return ZenbeMex.DropCapPosition.None;
        if (dropCapPosition == StringTable2.Lookup(-2076272243))
            return ZenbeMex.DropCapPosition.Normal;
        if (dropCapPosition == StringTable2.Lookup(-2076936589))
            return ZenbeMex.DropCapPosition.Margin;
        return ZenbeMex.DropCapPosition.None;
    }

    /// <summary>
    /// Writes the three positions with the keys ParseDropCapPosition checks; any other value gives
    /// string.Empty.
    /// </summary>
    internal static string FormatDropCapPosition(ZenbeMex.DropCapPosition dropCapPosition)
    {
        switch (dropCapPosition)
        {
            case ZenbeMex.DropCapPosition.None:
                return StringTable2.Lookup(-2076936680);
            case ZenbeMex.DropCapPosition.Normal:
                return StringTable2.Lookup(-2076272243);
            case ZenbeMex.DropCapPosition.Margin:
                return StringTable2.Lookup(-2076936589);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Auto is written with key -2076768867, the same token WrapType.Inline and HeightRule.Auto
    /// use; Top, Center and Bottom share their keys with the vertical alignment converters.
    /// </summary>
    internal static string FormatBaselineAlignment(ZenbeMex.BaselineAlignment value)
    {
        switch (value)
        {
            case ZenbeMex.BaselineAlignment.Top:
                return StringTable2.Lookup(-2076939414);
            case ZenbeMex.BaselineAlignment.Center:
                return StringTable2.Lookup(-2076873741);
            case ZenbeMex.BaselineAlignment.Baseline:
                return StringTable2.Lookup(-2077015067);
            case ZenbeMex.BaselineAlignment.Bottom:
                return StringTable2.Lookup(-2076799589);
            case ZenbeMex.BaselineAlignment.Auto:
                return StringTable2.Lookup(-2076768867);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Unmatched input falls back to Auto, so an explicit Auto token and an unknown string give the
    /// same result and cannot be told apart afterwards.
    /// </summary>
    internal static ZenbeMex.BaselineAlignment ParseBaselineAlignment(string baselineAlignment)
    {
        if (baselineAlignment == StringTable2.Lookup(-2076939414))
            return ZenbeMex.BaselineAlignment.Top;
        if (baselineAlignment == StringTable2.Lookup(-2076873741))
            return ZenbeMex.BaselineAlignment.Center;
        if (baselineAlignment == StringTable2.Lookup(-2077015067))
            return ZenbeMex.BaselineAlignment.Baseline;
        if (baselineAlignment == StringTable2.Lookup(-2076799589))
            return ZenbeMex.BaselineAlignment.Bottom;
        if (baselineAlignment == StringTable2.Lookup(-2076768867))
            return ZenbeMex.BaselineAlignment.Auto;
        return ZenbeMex.BaselineAlignment.Auto;
    }

    /// <summary>
    /// HorizontalAlignment.None has no case here, so it is written as string.Empty.
    /// </summary>
    internal static string FormatHorizontalAlignment(ZenbeMex.Drawing.HorizontalAlignment value)
    {
        switch (value)
        {
            case ZenbeMex.Drawing.HorizontalAlignment.Left:
                return StringTable2.Lookup(-2076939395);
            case ZenbeMex.Drawing.HorizontalAlignment.Center:
                return StringTable2.Lookup(-2076873741);
            case ZenbeMex.Drawing.HorizontalAlignment.Right:
                return StringTable2.Lookup(-2076799633);
            case ZenbeMex.Drawing.HorizontalAlignment.Inside:
                return StringTable2.Lookup(-2076799678);
            case ZenbeMex.Drawing.HorizontalAlignment.Outside:
                return StringTable2.Lookup(-2076799619);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The fallback is None, which has no token of its own here; Center reuses key -2076873741, the
    /// same key the vertical, baseline and paragraph alignment converters use.
    /// </summary>
    internal static ZenbeMex.Drawing.HorizontalAlignment ParseHorizontalAlignment(string alignment)
    {
        if (alignment == StringTable2.Lookup(-2076939395))
            return ZenbeMex.Drawing.HorizontalAlignment.Left;
        if (alignment == StringTable2.Lookup(-2076873741))
            return ZenbeMex.Drawing.HorizontalAlignment.Center;
        if (alignment == StringTable2.Lookup(-2076799633))
            return ZenbeMex.Drawing.HorizontalAlignment.Right;
        if (alignment == StringTable2.Lookup(-2076799678))
            return ZenbeMex.Drawing.HorizontalAlignment.Inside;
        if (alignment == StringTable2.Lookup(-2076799619))
            return ZenbeMex.Drawing.HorizontalAlignment.Outside;
        return ZenbeMex.Drawing.HorizontalAlignment.None;
    }

    /// <summary>
    /// Inline uses key -2076726235, which appears only in the vertical alignment pair.
    /// VerticalAlignment.None has no case, like its horizontal counterpart, and yields
    /// string.Empty.
    /// </summary>
    internal static string FormatVerticalAlignment(ZenbeMex.Drawing.VerticalAlignment value)
    {
        switch (value)
        {
            case ZenbeMex.Drawing.VerticalAlignment.Inline:
                return StringTable2.Lookup(-2076726235);
            case ZenbeMex.Drawing.VerticalAlignment.Top:
                return StringTable2.Lookup(-2076939414);
            case ZenbeMex.Drawing.VerticalAlignment.Center:
                return StringTable2.Lookup(-2076873741);
            case ZenbeMex.Drawing.VerticalAlignment.Bottom:
                return StringTable2.Lookup(-2076799589);
            case ZenbeMex.Drawing.VerticalAlignment.Inside:
                return StringTable2.Lookup(-2076799678);
            case ZenbeMex.Drawing.VerticalAlignment.Outside:
                return StringTable2.Lookup(-2076799619);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Inside and Outside share keys -2076799678 and -2076799619 with ParseHorizontalAlignment, and
    /// unmatched input likewise gives None.
    /// </summary>
    internal static ZenbeMex.Drawing.VerticalAlignment ParseVerticalAlignment(string alignment)
    {
        if (alignment == StringTable2.Lookup(-2076726235))
            return ZenbeMex.Drawing.VerticalAlignment.Inline;
        if (alignment == StringTable2.Lookup(-2076939414))
            return ZenbeMex.Drawing.VerticalAlignment.Top;
        if (alignment == StringTable2.Lookup(-2076873741))
            return ZenbeMex.Drawing.VerticalAlignment.Center;
        if (alignment == StringTable2.Lookup(-2076799589))
            return ZenbeMex.Drawing.VerticalAlignment.Bottom;
        if (alignment == StringTable2.Lookup(-2076799678))
            return ZenbeMex.Drawing.VerticalAlignment.Inside;
        if (alignment == StringTable2.Lookup(-2076799619))
            return ZenbeMex.Drawing.VerticalAlignment.Outside;
        return ZenbeMex.Drawing.VerticalAlignment.None;
    }

    /// <summary>
    /// Key -2076721033 means Column here but Paragraph in ParseRelativeVerticalPosition, so the
    /// same token is read differently depending on the axis. Unknown input falls back to Column.
    /// </summary>
    internal static ZenbeMex.Drawing.RelativeHorizontalPosition ParseRelativeHorizontalPosition(string position)
    {
        if (position == StringTable2.Lookup(-2076721033))
            return ZenbeMex.Drawing.RelativeHorizontalPosition.Column;
        if (position == StringTable2.Lookup(-2076936589))
            return ZenbeMex.Drawing.RelativeHorizontalPosition.Margin;
        if (position == StringTable2.Lookup(-2076800281))
            return ZenbeMex.Drawing.RelativeHorizontalPosition.Page;
        return ZenbeMex.Drawing.RelativeHorizontalPosition.Column;
    }

    /// <summary>
    /// Writes the three positions with the keys ParseRelativeHorizontalPosition checks; any other
    /// value gives string.Empty.
    /// </summary>
    internal static string FormatRelativeHorizontalPosition(ZenbeMex.Drawing.RelativeHorizontalPosition position)
    {
        switch (position)
        {
            case ZenbeMex.Drawing.RelativeHorizontalPosition.Column:
                return StringTable2.Lookup(-2076721033);
            case ZenbeMex.Drawing.RelativeHorizontalPosition.Margin:
                return StringTable2.Lookup(-2076936589);
            case ZenbeMex.Drawing.RelativeHorizontalPosition.Page:
                return StringTable2.Lookup(-2076800281);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// The fallback is Margin rather than the first value checked, so an unknown string reads as
    /// Margin, not Paragraph.
    /// </summary>
    internal static ZenbeMex.Drawing.RelativeVerticalPosition ParseRelativeVerticalPosition(string position)
    {
        if (position == StringTable2.Lookup(-2076721033))
            return ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph;
        if (position == StringTable2.Lookup(-2076936589))
            return ZenbeMex.Drawing.RelativeVerticalPosition.Margin;
        if (position == StringTable2.Lookup(-2076800281))
            return ZenbeMex.Drawing.RelativeVerticalPosition.Page;
        return ZenbeMex.Drawing.RelativeVerticalPosition.Margin;
    }

    /// <summary>
    /// Paragraph is written with key -2076721033, the token the horizontal converter uses for
    /// Column.
    /// </summary>
    internal static string FormatRelativeVerticalPosition(ZenbeMex.Drawing.RelativeVerticalPosition position)
    {
        switch (position)
        {
            case ZenbeMex.Drawing.RelativeVerticalPosition.Paragraph:
                return StringTable2.Lookup(-2076721033);
            case ZenbeMex.Drawing.RelativeVerticalPosition.Margin:
                return StringTable2.Lookup(-2076936589);
            case ZenbeMex.Drawing.RelativeVerticalPosition.Page:
                return StringTable2.Lookup(-2076800281);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Two tokens, keys -2076272167 and -2076261892, both give AtLeast, and unmatched input also
    /// gives AtLeast. Key -2076768867, which gives Multiple here, gives Auto in ParseHeightRule.
    /// </summary>
    internal static ZenbeMex.LineSpacingRule ParseLineSpacingRule(string value)
    {
        if (value == StringTable2.Lookup(-2076768867))
            return ZenbeMex.LineSpacingRule.Multiple;
        if (value == StringTable2.Lookup(-2076770011))
            return ZenbeMex.LineSpacingRule.Exactly;
        if (value == StringTable2.Lookup(-2076272167))
            return ZenbeMex.LineSpacingRule.AtLeast;
        if (value == StringTable2.Lookup(-2076261892))
            return ZenbeMex.LineSpacingRule.AtLeast;
        return ZenbeMex.LineSpacingRule.AtLeast;
    }

    /// <summary>
    /// For AtLeast, isLegacy true writes the -2076272167 token and false writes -2076261892;
    /// ParseLineSpacingRule accepts both.
    /// </summary>
    internal static string FormatLineSpacingRule(ZenbeMex.LineSpacingRule value, bool isLegacy)
    {
        switch (value)
        {
            case ZenbeMex.LineSpacingRule.Multiple:
                return StringTable2.Lookup(-2076768867);
            case ZenbeMex.LineSpacingRule.Exactly:
                return StringTable2.Lookup(-2076770011);
            case ZenbeMex.LineSpacingRule.AtLeast:
                if (!isLegacy)
                    return StringTable2.Lookup(-2076261892);
                return StringTable2.Lookup(-2076272167);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Checks the same four tokens as ParseLineSpacingRule but maps them to HeightRule, with Auto
    /// where that parser has Multiple. Unmatched input falls back to Auto, not AtLeast.
    /// </summary>
    internal static ZenbeMex.HeightRule ParseHeightRule(string value)
    {
        if (value == StringTable2.Lookup(-2076768867))
            return ZenbeMex.HeightRule.Auto;
        if (value == StringTable2.Lookup(-2076770011))
            return ZenbeMex.HeightRule.Exactly;
        if (value == StringTable2.Lookup(-2076272167))
            return ZenbeMex.HeightRule.AtLeast;
        if (value == StringTable2.Lookup(-2076261892))
            return ZenbeMex.HeightRule.AtLeast;
        return ZenbeMex.HeightRule.Auto;
    }

    /// <summary>
    /// isLegacy chooses between the two AtLeast spellings; for example, AtLeast with isLegacy false
    /// writes the -2076261892 token, which ParseHeightRule maps back to AtLeast.
    /// </summary>
    internal static string FormatHeightRule(ZenbeMex.HeightRule value, bool isLegacy)
    {
        switch (value)
        {
            case ZenbeMex.HeightRule.Auto:
                return StringTable2.Lookup(-2076768867);
            case ZenbeMex.HeightRule.Exactly:
                return StringTable2.Lookup(-2076770011);
            case ZenbeMex.HeightRule.AtLeast:
                if (!isLegacy)
                    return StringTable2.Lookup(-2076261892);
                return StringTable2.Lookup(-2076272167);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Several alignments have two accepted tokens each, and unmatched input gives Left. The tokens
    /// under keys -2077014167 and -2076934422 map to Left and Right but first call
    /// MarkLogicalAlignment on odxLogger, which is used without a null check, so odxLogger must be
    /// non-null whenever the input can be one of those tokens.
    /// </summary>
    internal static ZenbeMex.ParagraphAlignment ParseParagraphAlignment(string value, ParseState3 odxLogger)
    {
        if (value == StringTable2.Lookup(-2076939395))
            return ZenbeMex.ParagraphAlignment.Left;
        if (value == StringTable2.Lookup(-2077014167))
        {
            // The returned value is the same as for the plain Left token, so this call is the only
            // record of which spelling was read.
            odxLogger.MarkLogicalAlignment();
            return ZenbeMex.ParagraphAlignment.Left;
        }
        if (value == StringTable2.Lookup(-2076873741))
            return ZenbeMex.ParagraphAlignment.Center;
        if (value == StringTable2.Lookup(-2076799633))
            return ZenbeMex.ParagraphAlignment.Right;
        if (value == StringTable2.Lookup(-2076934422))
        {
            odxLogger.MarkLogicalAlignment();
            return ZenbeMex.ParagraphAlignment.Right;
        }
        if (value == StringTable2.Lookup(-2076726069))
            return ZenbeMex.ParagraphAlignment.Justify;
        if (value == StringTable2.Lookup(-2076272181))
            return ZenbeMex.ParagraphAlignment.Distributed;
        // Each kashida level and the Thai level have two tokens each; the first token of each pair
        // is the one FormatParagraphAlignment writes when isBiDi is true.
        if (value == StringTable2.Lookup(-2076272134))
            return ZenbeMex.ParagraphAlignment.ArabicLowKashida;
        if (value == StringTable2.Lookup(-2076272151))
            return ZenbeMex.ParagraphAlignment.ArabicLowKashida;
        if (value == StringTable2.Lookup(-2076272627))
            return ZenbeMex.ParagraphAlignment.ArabicMediumKashida;
        if (value == StringTable2.Lookup(-2076272591))
            return ZenbeMex.ParagraphAlignment.ArabicMediumKashida;
        if (value == StringTable2.Lookup(-2076272609))
            return ZenbeMex.ParagraphAlignment.ArabicHighKashida;
        if (value == StringTable2.Lookup(-2076272561))
            return ZenbeMex.ParagraphAlignment.ArabicHighKashida;
        if (value == StringTable2.Lookup(-2076272604))
            return ZenbeMex.ParagraphAlignment.ThaiDistributed;
        if (value == StringTable2.Lookup(-2076272516))
            return ZenbeMex.ParagraphAlignment.ThaiDistributed;
        return ZenbeMex.ParagraphAlignment.Left;
    }

    /// <summary>
    /// The logical Left and Right tokens are written only when isBiDi is set and exportType is
    /// CompatMode.Word, while the kashida and Thai spellings depend on isBiDi alone. For example,
    /// Right with isBiDi true and a non-Word exportType writes the plain -2076799633 token.
    /// </summary>
    internal static string FormatParagraphAlignment(ZenbeMex.ParagraphAlignment value, bool isBiDi, CompatMode exportType)
    {
        // Computed once because the Left and Right cases both test this combined condition.
        bool isBidiWord = isBiDi && exportType == CompatMode.Word;
        switch (value)
        {
            case ZenbeMex.ParagraphAlignment.Left:
                if (!isBidiWord)
                    return StringTable2.Lookup(-2076939395);
                return StringTable2.Lookup(-2077014167);
            case ZenbeMex.ParagraphAlignment.Center:
                return StringTable2.Lookup(-2076873741);
            case ZenbeMex.ParagraphAlignment.Right:
                if (!isBidiWord)
                    return StringTable2.Lookup(-2076799633);
                return StringTable2.Lookup(-2076934422);
            case ZenbeMex.ParagraphAlignment.Justify:
                return StringTable2.Lookup(-2076726069);
            case ZenbeMex.ParagraphAlignment.Distributed:
                return StringTable2.Lookup(-2076272181);
            case ZenbeMex.ParagraphAlignment.ArabicLowKashida:
                if (!isBiDi)
                    return StringTable2.Lookup(-2076272151);
                return StringTable2.Lookup(-2076272134);
            case ZenbeMex.ParagraphAlignment.ArabicMediumKashida:
                if (!isBiDi)
                    return StringTable2.Lookup(-2076272591);
                return StringTable2.Lookup(-2076272627);
            case ZenbeMex.ParagraphAlignment.ArabicHighKashida:
                if (!isBiDi)
                    return StringTable2.Lookup(-2076272561);
                return StringTable2.Lookup(-2076272609);
            case ZenbeMex.ParagraphAlignment.ThaiDistributed:
                if (!isBiDi)
                    return StringTable2.Lookup(-2076272516);
                return StringTable2.Lookup(-2076272604);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Also accepts the literal strings "l" and "r" and second tokens for Center, Decimal and List;
    /// unmatched input becomes Clear. Unlike ParseParagraphAlignment, the logger is optional: a
    /// null odxDocLogger skips the marking, and the logical tokens still map to Left or Right.
    /// </summary>
    internal static ZenbeMex.TabAlignment ParseTabAlignment(string value, ParseState3 odxDocLogger)
    {
        if (value == StringTable2.Lookup(-2076790354))
            return ZenbeMex.TabAlignment.Clear;
        if (value == StringTable2.Lookup(-2076939395) || value == "l")
            return ZenbeMex.TabAlignment.Left;
        if (value == StringTable2.Lookup(-2077014167))
        {
            if (odxDocLogger != null)
                odxDocLogger.MarkLogicalAlignment();
            return ZenbeMex.TabAlignment.Left;
        }
        if (value == StringTable2.Lookup(-2076873741) || value == StringTable2.Lookup(-2076769999))
            return ZenbeMex.TabAlignment.Center;
        if (value == StringTable2.Lookup(-2076799633) || value == "r")
            return ZenbeMex.TabAlignment.Right;
        if (value == StringTable2.Lookup(-2076934422))
        {
            if (odxDocLogger != null)
                odxDocLogger.MarkLogicalAlignment();
            return ZenbeMex.TabAlignment.Right;
        }
        if (value == StringTable2.Lookup(-2076907347) || value == StringTable2.Lookup(-2076789341))
            return ZenbeMex.TabAlignment.Decimal;
        if (value == StringTable2.Lookup(-2076887394))
            return ZenbeMex.TabAlignment.Bar;
        if (value == StringTable2.Lookup(-2076407336) || value == StringTable2.Lookup(-2076872756))
            return ZenbeMex.TabAlignment.List;
        return ZenbeMex.TabAlignment.Clear;
    }

    /// <summary>
    /// Left and Right get the logical tokens only when isBiDi and isRightToLeftParagraph are both
    /// true, while List changes spelling on isBiDi alone. Center and Decimal always use the first
    /// of the two tokens ParseTabAlignment accepts for them, never keys -2076769999 or -2076789341,
    /// and nothing here writes "l" or "r".
    /// </summary>
    internal static string FormatTabAlignment(ZenbeMex.TabAlignment value, bool isBiDi, bool isRightToLeftParagraph)
    {
        switch (value)
        {
            case ZenbeMex.TabAlignment.Clear:
                return StringTable2.Lookup(-2076790354);
            case ZenbeMex.TabAlignment.Left:
                // The non-short-circuit & still gives the same result as && on two plain bools;
                // for example, isBiDi true with isRightToLeftParagraph false writes the plain Left
                // token.
                if (!(isBiDi & isRightToLeftParagraph))
                    return StringTable2.Lookup(-2076939395);
                return StringTable2.Lookup(-2077014167);
            case ZenbeMex.TabAlignment.Center:
                return StringTable2.Lookup(-2076873741);
            case ZenbeMex.TabAlignment.Right:
                if (!(isBiDi & isRightToLeftParagraph))
                    return StringTable2.Lookup(-2076799633);
                return StringTable2.Lookup(-2076934422);
            case ZenbeMex.TabAlignment.Decimal:
                return StringTable2.Lookup(-2076907347);
            case ZenbeMex.TabAlignment.Bar:
                return StringTable2.Lookup(-2076887394);
            case ZenbeMex.TabAlignment.List:
                if (!isBiDi)
                    return StringTable2.Lookup(-2076872756);
                return StringTable2.Lookup(-2076407336);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Two tokens map to MiddleDot, and unmatched input gives None.
    /// </summary>
    internal static ZenbeMex.TabLeader ParseTabLeader(string value)
    {
        if (value == StringTable2.Lookup(-2076936680))
            return ZenbeMex.TabLeader.None;
        if (value == StringTable2.Lookup(-2076894723))
            return ZenbeMex.TabLeader.Dots;
        if (value == StringTable2.Lookup(-2076887589))
            return ZenbeMex.TabLeader.Dashes;
        if (value == StringTable2.Lookup(-2076887113))
            return ZenbeMex.TabLeader.Line;
        if (value == StringTable2.Lookup(-2076799450))
            return ZenbeMex.TabLeader.Heavy;
        if (value == StringTable2.Lookup(-2076987108))
            return ZenbeMex.TabLeader.MiddleDot;
        if (value == StringTable2.Lookup(-2076272538))
            return ZenbeMex.TabLeader.MiddleDot;
        return ZenbeMex.TabLeader.None;
    }

    /// <summary>
    /// isLegacy only affects MiddleDot: true writes the -2076987108 token and false writes
    /// -2076272538, and ParseTabLeader reads either one back as MiddleDot.
    /// </summary>
    internal static string FormatTabLeader(ZenbeMex.TabLeader value, bool isLegacy)
    {
        switch (value)
        {
            case ZenbeMex.TabLeader.None:
                return StringTable2.Lookup(-2076936680);
            case ZenbeMex.TabLeader.Dots:
                return StringTable2.Lookup(-2076894723);
            case ZenbeMex.TabLeader.Dashes:
                return StringTable2.Lookup(-2076887589);
            case ZenbeMex.TabLeader.Line:
                return StringTable2.Lookup(-2076887113);
            case ZenbeMex.TabLeader.Heavy:
                return StringTable2.Lookup(-2076799450);
            case ZenbeMex.TabLeader.MiddleDot:
                if (!isLegacy)
                    return StringTable2.Lookup(-2076272538);
                return StringTable2.Lookup(-2076987108);
            default:
                return string.Empty;
        }
    }
}
