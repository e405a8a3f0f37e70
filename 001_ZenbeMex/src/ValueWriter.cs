/*
 * Writes paragraph formatting from a property collection through the export context's element
 * writer. WriteProperties may first hand a lone Inline wrap entry to bedi. It then walks the
 * collection once, keeping each recognized value in a local, with enums turned into strings for
 * the target format, and counts the entries that yield output. Only when that count is above zero
 * does it emit the optional start element and then every group in a fixed order. Element names
 * depend on whether the target is OOXML or strict. Tab stops and list numbering become nested
 * groups opened with a named brdo and closed with the no-argument one.
 */
using System; using ZenbeMex; using ZenbeMex.Drawing;

internal static partial class ValueWriter
{
    /// <summary>
    /// Frame keys: drop cap, lines to drop, width, height, horizontal and vertical space, both
    /// anchors, left and top offsets, both alignments and anchor lock, matching the frame cases in
    /// WriteProperties; any of them being set keeps an Inline wrap entry.
    /// </summary>
    static int[] FramePropertyKeys = new[] {1440, 1450, 1310, 1430, 1430, 1500, 1490, 1330, 1320, 1292, 1290, 1302, 1300, 1520};
    
    /// <summary>
    /// Calls the writer's no-argument brdo, which this class uses after brdo(name) to close a
    /// group, only when efaf returns true for the format and context.
    /// </summary>
    internal static void WriteContainer(ParagraphFormat3 format, ExportContext2 context)
    {
        if (efaf(format, context))
            context.bluf().brdo();
    }
    
    /// <summary>
    /// Returns false and writes nothing, not even the start element, when no entry counts toward
    /// output; otherwise it writes and returns true. An element opened through writeStartElement is
    /// never closed here, so the caller must close it. skipListFormat keeps key 1125 from being
    /// written or counted.
    /// </summary>
    static bool WriteProperties(PropertyCollection properties, bool writeStartElement, ExportContext2 context, bool skipListFormat)
    {
        // Runs before bedi() takes the count below, so the loop sees the collection as this call
        // leaves it.
        RemoveDefaultWrapType(properties);
        bool isOoxml = context.blug();
        // Strict implies OOXML; in this method only the left and right indentation names depend on
        // it.
        bool isStrict = isOoxml && context.bluh() == ExportMode3.Iso29500Strict;
        ElementWriter4 writer = context.bluf();
        int count = properties.bedi();
        // Incremented for every entry and decremented for each entry that yields nothing: an
        // unusable style, a border or shading whose check returns true, a skipped or rejected list
        // format, key 10010, and any key not handled. For example, keys 1050 and 10010 give 2 - 1
        // = 1, so output is written; 10010 alone gives 0 and an early false.
        int writtenCount = 0;
        string styleName = null;
        // Each local below stays null unless its key occurs in the collection; if a key occurred
        // twice, the later value would replace the earlier.
        object lineScope = null;
        object scopeValue = null;
        object keepWithNext = null;
        object keepTogether = null;
        object pageBreakBefore = null;
        string dropCapPosition = null;
        object linesToDrop = null;
        object frameWidth = null;
        object frameHeight = null;
        string frameHeightRule = null;
        object horizontalSpace = null;
        object verticalSpace = null;
        string wrapType = null;
        string horizontalAnchor = null;
        string verticalAnchor = null;
        object frameLeft = null;
        string horizontalAlignment = null;
        object frameTop = null;
        string verticalAlignment = null;
        object anchorLock = null;
        object widowControl = null;
        object listId = null;
        object listLevel = null;
        object suppressLineNumbers = null;
        Border topBorder = null;
        Border leftBorder = null;
        Border bottomBorder = null;
        Border rightBorder = null;
        Border betweenBorder = null;
        Border barBorder = null;
        Shading shading = null;
        TabStopCollection tabStops = null;
        object suppressAutoHyphens = null;
        object kinsoku = null;
        object wordWrap = null;
        object overflowPunct = null;
        object topLinePunct = null;
        object autoSpaceDE = null;
        object autoSpaceDN = null;
        object bidi = null;
        object adjustRightIndent = null;
        object snapToGrid = null;
        object spaceBefore = null;
        object spaceBeforeLines = null;
        object spaceBeforeAuto = null;
        object spaceAfter = null;
        object spaceAfterLines = null;
        object spaceAfterAuto = null;
        object lineSpacing = null;
        string lineSpacingRule = null;
        object isoOnlyValue = null;
        object leftIndent = null;
        object rightIndent = null;
        object hangingIndent = null;
        object firstLineIndent = null;
        object leftIndentChars = null;
        object rightIndentChars = null;
        object hangingIndentChars = null;
        object firstLineIndentChars = null;
        object contextualSpacing = null;
        object mirrorIndents = null;
        string alignment = null;
        string textDirection = null;
        string baselineAlignment = null;
        object outlineLevel = null;
        object collapsedFlag = null;
        ListFormat2 listFormat = null;
        for (int index = 0; index < count; index++)
        {
            int key = properties.bedq(index);
            object value = properties.bedp(index);
            writtenCount++;
            switch (key)
            {
                case 1000:
                    int styleIndex = (int)value;
                    // Index 0, or an index that CharacterScripts.awec rejects, yields no style
                    // name and is not counted.
                    if (styleIndex != 0 && CharacterScripts.awec(styleIndex))
                        styleName = context.blue(styleIndex);
                    else
                    {
                        styleName = null;
                        writtenCount--;
                    }
                    // Reached only with a non-null name, so the entry is uncounted at most once;
                    // list-type styles are dropped here, and so is any style when the writer's
                    // akox returns true.
                    if (styleName != null && (context.blue().Styles.fiwt(styleIndex, false).Type == StyleType.List || writer.akox()))
                    {
                        styleName = null;
                        writtenCount--;
                    }
                    break;
                case 1590:
                    lineScope = EnumStringMapper.FormatLineScope((ItemKind)value);
                    break;
                case 1585:
                    scopeValue = value;
                    break;
                case 1050:
                    keepWithNext = value;
                    break;
                case 1040:
                    keepTogether = value;
                    break;
                case 1060:
                    pageBreakBefore = value;
                    break;
                case 1440:
                    dropCapPosition = EnumStringMapper.FormatDropCapPosition((DropCapPosition)value);
                    break;
                case 1450:
                    linesToDrop = value;
                    break;
                case 1310:
                    frameWidth = value;
                    break;
                case 1500:
                    horizontalSpace = value;
                    break;
                case 1490:
                    verticalSpace = value;
                    break;
                case 1340:
                    // The wrap type wording differs between OOXML and the other format.
                    wrapType = EnumStringMapper.FormatWrapType((WrapType)value, isOoxml);
                    break;
                case 1320:
                    horizontalAnchor = EnumStringMapper.FormatRelativeHorizontalPosition((RelativeHorizontalPosition)value);
                    break;
                case 1330:
                    verticalAnchor = EnumStringMapper.FormatRelativeVerticalPosition((RelativeVerticalPosition)value);
                    break;
                case 1292:
                    // A zero offset is treated like an absent one: 0 becomes null, while 720 stays
                    // 720. A non-null value must be an int, or the cast throws.
                    frameLeft = value != null && (int)value == 0 ? null : value;
                    break;
                case 1290:
                    horizontalAlignment = EnumStringMapper.FormatHorizontalAlignment((HorizontalAlignment)value);
                    break;
                case 1302:
                    frameTop = value != null && (int)value == 0 ? null : value;
                    break;
                case 1300:
                    verticalAlignment = EnumStringMapper.FormatVerticalAlignment((VerticalAlignment)value);
                    break;
                case 1430:
                    // One RowHeight supplies both the height rule string and the numeric height,
                    // and both belong to the frame group.
                    RowHeight rowHeight = (RowHeight)value;
                    frameHeightRule = EnumStringMapper.FormatHeightRule(rowHeight.GetHeightRule(), isOoxml);
                    frameHeight = rowHeight.GetHeightValue();
                    break;
                case 1520:
                    anchorLock = value;
                    break;
                case 1470:
                    widowControl = value;
                    break;
                case 1120:
                    listId = value;
                    break;
                case 1110:
                    listLevel = value;
                    break;
                case 1130:
                    suppressLineNumbers = value;
                    break;
                case 1400:
                    // When fcqs() is true the border is not counted, yet it is still kept and
                    // passed to eycn with the others; counting only decides whether anything at
                    // all is written.
                    barBorder = (Border)value;
                    if (!barBorder.fcqs())
                        break;
                    writtenCount--;
                    break;
                case 1390:
                    betweenBorder = (Border)value;
                    if (!betweenBorder.fcqs())
                        break;
                    writtenCount--;
                    break;
                case 1370:
                    bottomBorder = (Border)value;
                    if (!bottomBorder.fcqs())
                        break;
                    writtenCount--;
                    break;
                case 1360:
                    leftBorder = (Border)value;
                    if (!leftBorder.fcqs())
                        break;
                    writtenCount--;
                    break;
                case 1380:
                    rightBorder = (Border)value;
                    if (!rightBorder.fcqs())
                        break;
                    writtenCount--;
                    break;
                case 1350:
                    topBorder = (Border)value;
                    if (!topBorder.fcqs())
                        break;
                    writtenCount--;
                    break;
                case 1460:
                    shading = (Shading)value;
                    // Shading follows the border pattern: when fire() is true it is uncounted, but
                    // it is still handed to akow.
                    if (!shading.fire()) break;
                    writtenCount--;
                    break;
                case 1140:
                    tabStops = (TabStopCollection)value;
                    break;
                case 1410:
                    suppressAutoHyphens = value;
                    break;
                case 1070:
                    kinsoku = value;
                    break;
                case 1080:
                    wordWrap = value;
                    break;
                case 1090:
                    overflowPunct = value;
                    break;
                case 1100:
                    topLinePunct = value;
                    break;
                case 1240:
                    autoSpaceDE = value;
                    break;
                case 1250:
                    autoSpaceDN = value;
                    break;
                case 1560:
                    bidi = value;
                    break;
                case 1270:
                    adjustRightIndent = value;
                    break;
                case 1260:
                    snapToGrid = value;
                    break;
                case 1220:
                    spaceAfter = value;
                    break;
                case 1225:
                    spaceAfterLines = value;
                    break;
                case 1230:
                    spaceAfterAuto = value;
                    break;
                case 1200:
                    spaceBefore = value;
                    break;
                case 1205:
                    spaceBeforeLines = value;
                    break;
                case 1210:
                    spaceBeforeAuto = value;
                    break;
                case 1650:
                    // One FieldInfo2 yields both the line spacing amount and its rule string.
                    FieldInfo2 spacingInfo = (FieldInfo2)value;
                    lineSpacing = spacingInfo.edan();
                    lineSpacingRule = EnumStringMapper.FormatLineSpacingRule(spacingInfo.edao(), isOoxml);
                    break;
                case 1145:
                    isoOnlyValue = value;
                    break;
                case 1170:
                    // A negative first-line value is stored as a positive hanging indent: -360
                    // gives hangingIndent 360 and leaves firstLineIndent null, while 240 gives
                    // firstLineIndent 240.
                    if ((int)value < 0)
                        hangingIndent = -(int)value;
                    else
                        firstLineIndent = value;
                    break;
                case 1160:
                    leftIndent = value;
                    break;
                case 1150:
                    rightIndent = value;
                    break;
                case 1175:
                    // The same split applies to the character-unit variant: -2 gives
                    // hangingIndentChars 2.
                    if ((int)value < 0)
                        hangingIndentChars = -(int)value;
                    else
                        firstLineIndentChars = value;
                    break;
                case 1165:
                    leftIndentChars = value;
                    break;
                case 1155:
                    rightIndentChars = value;
                    break;
                case 1022:
                    contextualSpacing = value;
                    break;
                case 1660:
                    mirrorIndents = value;
                    break;
                case 1020:
                    alignment = EnumStringMapper.FormatParagraphAlignment((ParagraphAlignment)value, isOoxml, context.bluh());
                    break;
                case 1480:
                    textDirection = WordEnumConverter.FormatTextOrientation((TextOrientation)value, isOoxml, context.bluh());
                    break;
                case 1510:
                    baselineAlignment = EnumStringMapper.FormatBaselineAlignment((BaselineAlignment)value);
                    break;
                case 1280:
                    outlineLevel = (int)value;
                    break;
                case 1670:
                    collapsedFlag = (bool)value;
                    break;
                case 1125:
                    // With skipListFormat set, the list format is neither kept nor counted.
                    if (skipListFormat)
                    {
                        writtenCount--;
                        break;
                    }
                    listFormat = (ListFormat2)value;
                    // A list format whose epuz returns false is dropped and uncounted.
                    if (!listFormat.epuz())
                    {
                        listFormat = null;
                        writtenCount--;
                    }
                    break;
                // Key 10010 is matched only to be left out of the count.
                case 10010:
                    writtenCount--;
                    break;
                default:
                    writtenCount--;
                    break;
            }
        }
        // Nothing has been written yet, so returning here leaves the output untouched.
        if (writtenCount == 0)
            return false;
        if (writeStartElement)
            writer.brdo(StringTable.cgza(1247639353));
        writer.eycm(StringTable.cgza(1247634561), styleName);
        writer.eycm(StringTable.cgza(1247776211), lineScope);
        writer.eycm(StringTable.cgza(1247776186), scopeValue);
        writer.eycm(StringTable.cgza(1247776180), keepWithNext);
        writer.eycm(StringTable.cgza(1247776155), keepTogether);
        writer.eycm(StringTable.cgza(1247776137), pageBreakBefore);
        // All frame attributes go into one element as alternating name/value pairs; several names
        // are picked per pair according to whether the target is OOXML.
        writer.eycm(StringTable.cgza(1247776113), new object[] { isOoxml ? StringTable.cgza(1247776080) : StringTable.cgza(1247776097), dropCapPosition, StringTable.cgza(1247776064), linesToDrop, StringTable.cgza(1247785383), frameWidth, StringTable.cgza(1247776050), frameHeight, isOoxml ? StringTable.cgza(1247776025) : StringTable.cgza(1247776040), frameHeightRule, isOoxml ? StringTable.cgza(1247776004) : StringTable.cgza(1247776011), horizontalSpace, isOoxml ? StringTable.cgza(1247775974) : StringTable.cgza(1247775989), verticalSpace, StringTable.cgza(1247775959), wrapType, isOoxml ? StringTable.cgza(1247775922) : StringTable.cgza(1247775938), verticalAnchor, isOoxml ? StringTable.cgza(1247775890) : StringTable.cgza(1247775906), horizontalAnchor, StringTable.cgza(1247775874), frameLeft, isOoxml ? StringTable.cgza(1247775848) : StringTable.cgza(1247775864), horizontalAlignment, StringTable.cgza(1247775833), frameTop, isOoxml ? StringTable.cgza(1247775815) : StringTable.cgza(1247775831), verticalAlignment, isOoxml ? StringTable.cgza(1247775780) : StringTable.cgza(1247775792), anchorLock });
        writer.eycm(StringTable.cgza(1247775753), widowControl);
        bool hasListLevel = listLevel != null;
        bool hasListId = listId != null;

        // Outside OOXML the context may supply two more list attributes, and these alone can open
        // the list group; they cannot cause output when nothing was counted, because the early
        // return comes before them.
        string firstListAttribute = isOoxml ? null : context.bluj();
        string secondListAttribute = isOoxml ? null : context.bluk();
        bool hasListFormat = listFormat != null && listFormat.epuz();
        if (hasListLevel || hasListId || hasListFormat || firstListAttribute != null || secondListAttribute != null)
        {
            // Opens the list group, which the no-argument brdo after its children closes.
            writer.brdo(isOoxml ? StringTable.cgza(1247773677) : StringTable.cgza(1247773692));
            if (hasListLevel)
                writer.eycm(StringTable.cgza(1247634659), listLevel);
            if (hasListId)
                writer.eycm(isOoxml ? StringTable.cgza(1247634701) : StringTable.cgza(1247773663), listId);
            if (firstListAttribute != null)
                writer.eycm(StringTable.cgza(1247773642), firstListAttribute);
            if (secondListAttribute != null)
                writer.eycm(StringTable.cgza(1247773639), secondListAttribute);
            if (hasListFormat)
                writer.akow(listFormat, context.blui());
            writer.brdo();
        }
        writer.eycm(isOoxml ? StringTable.cgza(1247773598) : StringTable.cgza(1247773617), suppressLineNumbers);
        // Borders are passed to eycn as name/value pairs, including those the loop left uncounted.
        writer.eycn(StringTable.cgza(1247773562), new object[] { StringTable.cgza(1247777853), topBorder, StringTable.cgza(1247777833), leftBorder, StringTable.cgza(1247777828), bottomBorder, StringTable.cgza(1247777813), rightBorder, StringTable.cgza(1247773557), betweenBorder, StringTable.cgza(1247773541), barBorder });
        writer.akow(shading);
        // Tab stops go in a nested group of their own; a null or empty collection writes nothing.
        WriteTabStops(tabStops, context);
        writer.eycm(StringTable.cgza(1247773521), suppressAutoHyphens);
        writer.eycm(StringTable.cgza(1247773501), kinsoku);
        writer.eycm(StringTable.cgza(1247773485), wordWrap);
        writer.eycm(StringTable.cgza(1247773468), overflowPunct);
        writer.eycm(StringTable.cgza(1247773446), topLinePunct);
        writer.eycm(StringTable.cgza(1247773417), autoSpaceDE);
        writer.eycm(StringTable.cgza(1247773405), autoSpaceDN);
        writer.eycm(StringTable.cgza(1247625267), bidi);
        writer.eycm(StringTable.cgza(1247773377), adjustRightIndent);
        writer.eycm(StringTable.cgza(1247773354), snapToGrid);
        // Spacing before, spacing after and line spacing share one element; the lines and auto
        // variants and the rule take different names for OOXML.
        writer.eycm(StringTable.cgza(1247773343), new object[] { StringTable.cgza(1247773327), spaceBefore, isOoxml ? StringTable.cgza(1247773283) : StringTable.cgza(1247773304), spaceBeforeLines, isOoxml ? StringTable.cgza(1247773244) : StringTable.cgza(1247773271), spaceBeforeAuto, StringTable.cgza(1247773210), spaceAfter, isOoxml ? StringTable.cgza(1247773176) : StringTable.cgza(1247773204), spaceAfterLines, isOoxml ? StringTable.cgza(1247773131) : StringTable.cgza(1247773165), spaceAfterAuto, StringTable.cgza(1247773106), lineSpacing, isOoxml ? StringTable.cgza(1247773075) : StringTable.cgza(1247773101), lineSpacingRule });
        // The left and right names depend on strictness; outside strict mode they reuse the table
        // entries used for the left and right border names. All the other names depend only on
        // OOXML.
        writer.eycm(StringTable.cgza(1247773058), new object[] { isStrict ? StringTable.cgza(1247634594) : StringTable.cgza(1247777833), leftIndent, isStrict ? StringTable.cgza(1247777799) : StringTable.cgza(1247777813), rightIndent, StringTable.cgza(1247773054), hangingIndent, isOoxml ? StringTable.cgza(1247773011) : StringTable.cgza(1247773038), firstLineIndent, isOoxml ? StringTable.cgza(1247772982) : StringTable.cgza(1247772993), leftIndentChars, isOoxml ? StringTable.cgza(1247772936) : StringTable.cgza(1247772964), rightIndentChars, isOoxml ? StringTable.cgza(1247772903) : StringTable.cgza(1247772925), hangingIndentChars, isOoxml ? StringTable.cgza(1247772849) : StringTable.cgza(1247772874), firstLineIndentChars });
        writer.eycm(StringTable.cgza(1247772826), contextualSpacing);
        writer.eycm(StringTable.cgza(1247772800), mirrorIndents);
        writer.eycm(StringTable.cgza(1247772776), alignment);
        writer.eycm(StringTable.cgza(1247775625), textDirection);
        writer.eycm(StringTable.cgza(1247772773), baselineAlignment);
        writer.eycm(StringTable.cgza(1247772751), outlineLevel);
        // Key 1145 is written only for OOXML; for other targets a set value is dropped with a
        // MinorFormattingLoss warning.
        if (isOoxml)
            writer.eycm(StringTable.cgza(1247772732), isoOnlyValue);
        else if (isoOnlyValue != null)
            context.blui(WarningType.MinorFormattingLoss, StringTable.cgza(1247772710));
        // Written only when the flag is true, the target is OOXML, and the mode is anything but
        // Ecma376; false or unset writes nothing.
        if (collapsedFlag != null && (bool)collapsedFlag && isOoxml && context.bluh() != ExportMode3.Ecma376)
            writer.brds(StringTable.cgza(1247774710));
        return true;
    }
    
    /// <summary>
    /// Leaves the collection alone unless key 1340 holds WrapType.Inline and none of
    /// FramePropertyKeys is set; only then does it hand key 1340 to bedi.
    /// </summary>
    static void RemoveDefaultWrapType(PropertyCollection properties)
    {
        if (properties[1340] != null && (WrapType)properties[1340] == WrapType.Inline)
        {
            foreach (int key in FramePropertyKeys)
            {
                // Any frame key being set returns early and keeps the Inline entry.
                if (properties[key] != null) return;
            }
            properties.bedi(1340);
        }
    }
    
    /// <summary>
    /// Writes one tab element per stop inside a group element that is opened and closed here.
    /// </summary>
    static void WriteTabStops(TabStopCollection stops, ExportContext2 context)
    {
        if (stops == null || stops.Count == 0) return;
        ElementWriter4 writer = context.bluf();
        writer.brdo(StringTable.cgza(1247774682));
        int index = 0;
        while (index < stops.Count)
        {
            TabStop tabStop = stops[index];
            string leader = EnumStringMapper.FormatTabLeader(tabStop.Leader, context.blug());
            // Positions below -31680 are clamped: -40000 becomes -31680, while 720 is unchanged.
            int position = System.Math.Max(tabStop.fixv(), -31680);
            // A leader equal to one particular table string is passed as null; the alignment
            // wording depends on OOXML and on strict mode.
            writer.eycm(StringTable.cgza(1247638156), new object[] { StringTable.cgza(1247635672), EnumStringMapper.FormatTabAlignment(tabStop.Alignment, context.blug(), context.bluh() == ExportMode3.Iso29500Strict), StringTable.cgza(1247640644), leader != StringTable.cgza(1247103498) ? leader : null, StringTable.cgza(1247774855), position });
            index++;
        }
        // Closes the group opened before the loop.
        writer.brdo();
    }
}
