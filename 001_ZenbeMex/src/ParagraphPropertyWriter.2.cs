/*
 * Converts a paragraph or style's formatting into paragraph-property output for the visitor's
 * content writer. WriteNodeWithOptions drives it: it builds a fresh ParagraphProperties, fills it
 * from the node's property map (and from an owner map set by key 10010), and then writes
 * attributes, tab stops and the clyp/clyq element in that order. The Process* and Apply* helpers
 * share the properties object and its clyh counter. A handled key raises clyh, and a helper that
 * decides not to write lowers it again. The efsg call with lookup -2076584150 is issued once, by
 * whichever writing step comes first, and the `started`/`first` flags passed between those steps
 * track that.
 */
using System;
using ZenbeMex.XAttr;
using ZenbeMex;
using ZenbeMex.Html.Css;
using ZenbeMex.Lists;
using System.Linq;
using ZenbeMex.Math;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed partial class ParagraphPropertyWriter
{
    /// <summary>
    /// Set only through SetNested. When true, it forces attribute output, changes the text-justify
    /// choice and suppresses the section content language.
    /// </summary>
    bool nested;
    /// <summary>
    /// Set only through SetInCell. It has the same effects as the nested flag.
    /// </summary>
    bool inCell;

    [LinkAttribute]
    readonly OdtWriterVisitor visitor;
    /// <summary>
    /// Rebuilt for every node in WriteNodeWithOptions, so the helpers that read it are only
    /// meaningful during a write call.
    /// </summary>
    ParagraphProperties properties;
    bool writing;

    internal ParagraphPropertyWriter(OdtWriterVisitor owner)
    {
        visitor = owner;
        SetInCell(false);
        SetNested(false);
    }

    internal void WriteNode(ILegacyCollection node, PropertyMap map)
    {
        WriteNodeWithOptions(node, map, false);
    }

    internal void WriteNodeWithOptions(ILegacyCollection node, PropertyMap map, bool inTable)
    {
        writing = true;
        AttributeWriter2 writer = visitor.GetContentWriter();
        // Properties must be reset before any collection step, because the clyh counter and every
        // value accumulate across ApplyListLevelSpacing and both CollectProperties passes.
        properties = new ParagraphProperties();
        ApplyListLevelSpacing(node, inTable);
        CollectProperties(node, map, inTable);
        // Key 10010 in the first map stores an owner, and its map is processed into the same
        // properties object. Values from the second pass overwrite the first, and clyh keeps
        // counting.
        if (properties.GetOwner() != null)
            CollectProperties(node, (PropertyMap)properties.GetOwner().cage(), inTable);
        bool isNormal = IsNormalStyle(node);
        // Tab stops and the indent element still get written when this is false; they then open
        // the container themselves.
        bool hasAttributes = HasAttributes(inTable, isNormal);
        if (hasAttributes)
            WriteAttributes(node, inTable, writer, isNormal);
        // Whether anything was opened is chained forward, so the container is opened at most once
        // and closed only if some step opened it.
        bool hasTabs = WriteTabStops(node, hasAttributes);
        if (WriteIndentElement(node, hasTabs | hasAttributes))
            writer.efsh(StringTable2.Lookup(-2076584150));
        writing = false;
    }

    /// <summary>
    /// Applies only to list-item paragraphs that lack key 1120 in fhfa and hold key 1160 or 1170
    /// directly. The list level's values are copied into a new map first, then the direct ones, so
    /// the direct value is copied last for any key both hold. The merged map is processed with a
    /// null node, so ShouldWriteSpacing and ApplyRightIndent always write it and AdjustForOdtList
    /// returns values unchanged.
    /// </summary>
    void ApplyListLevelSpacing(ILegacyCollection node, bool inTable)
    {
        Paragraph paragraph = node as Paragraph;
        if (paragraph == null) return;
        if (paragraph.fhfa().HasKey(1120)) return;
        if (paragraph.fhey().ParagraphFormat.IsListItem == false) return;
        ParagraphFormatData2 directFormat = paragraph.fhey().finy();
        if (directFormat.ContainsAnyKey(new int[] { 1160, 1170 }) == false) return;
        ParagraphFormatData2 levelFormat = paragraph.fheq(false).fggz();
        ParagraphFormatData2 merged = new ParagraphFormatData2();
        levelFormat.CopyKeysTo(merged, new int[] { 1160, 1170 });
        directFormat.CopyKeysTo(merged, new int[] { 1160, 1170 });
        ProcessProperties(null, merged, inTable);
    }

    /// <summary>
    /// True only when the document setting byen is set and the node is a Style, either with the
    /// Normal identifier or with the looked-up name.
    /// </summary>
    bool IsNormalStyle(ILegacyCollection node)
    {
        if (visitor.GetDocument().fcyf().byen == false) return false;
        Style style = node as Style;
        if (style == null) return false;
        if (style.StyleIdentifier == StyleIdentifier.Normal) return true;
        if (style.Name == StringTable2.Lookup(-2077113310)) return true;
        return false;
    }

    void WriteAttributes(ILegacyCollection node, bool inTable, AttributeWriter2 writer, bool isNormal)
    {
        writer.efsg(StringTable2.Lookup(-2076584150));
        // Each value goes through cmvb, even when it may be null. The order of these calls is the
        // order the values are emitted.
        writer.cmvb(StringTable2.Lookup(-2076601074), properties.clza);
        writer.cmvb(StringTable2.Lookup(-2076302351), properties.clym);
        writer.cmvb(StringTable2.Lookup(-2076584119), properties.clyn);
        WriteTextJustify(node, writer);
        writer.cmvb(StringTable2.Lookup(-2076581096), properties.GetPrimaryName());
        writer.cmvb(StringTable2.Lookup(-2076302708), properties.clyr);
        WriteIndent(writer);
        WriteBorders();
        writer.cmvb(StringTable2.Lookup(-2076601045), properties.clyu);
        writer.cmvb(StringTable2.Lookup(-2076601005), properties.BorderColor);
        // When clyw is set or the style is the normal one, both attributes get the same fixed
        // looked-up value.
        if (properties.clyw | isNormal)
        {
            writer.cmvb(StringTable2.Lookup(-2076601020), StringTable2.Lookup(-2076934533));
            writer.cmvb(StringTable2.Lookup(-2076600981), StringTable2.Lookup(-2076934533));
        }
        writer.cmvb(StringTable2.Lookup(-2076585045), properties.GetSecondaryName());
        writer.cmvb(StringTable2.Lookup(-2076600933), properties.clyx);
        writer.cmvb(StringTable2.Lookup(-2076600957), properties.clyy);
        writer.cmvb(StringTable2.Lookup(-2076600908), properties.clyz);
        writer.cmvb(StringTable2.Lookup(-2076600876), properties.DropCapText);
        writer.cmvb(StringTable2.Lookup(-2076600841), properties.FrameText);
        writer.cmvb(StringTable2.Lookup(-2076581114), properties.GetTertiaryName());
        // A table-related length from the document settings is written only inside a table and
        // only when it is neither 0 nor 1134.
        int tableStyle = visitor.GetDocument().fcyf().bybs;
        if (inTable && tableStyle != 0 && tableStyle != 1134)
            writer.cmvb(StringTable2.Lookup(-2076601323), visitor.FormatLength(tableStyle));
        writer.cmvb(StringTable2.Lookup(-2076601289), properties.ContentLanguage);
    }

    /// <summary>
    /// If czrq() holds, one shared width from czrv() is written here, and WriteBorderSize then
    /// skips the per-side sizes. Each of the four sides then gets size, style, padding and width,
    /// in that order.
    /// </summary>
    void WriteBorders()
    {
        BorderSet4 borders = properties.GetBorders();
        if (borders.czrq())
        {
            Border border = borders.czrv();
            if (border != null)
                visitor.GetContentWriter().cmvb(StringTable2.Lookup(-2076601249), visitor.FormatLength(UnitConverter.dprs(border.fcjs())));
        }
        WriteBorderSide(StringTable2.Lookup(-2076939414));
        WriteBorderSide(StringTable2.Lookup(-2076799589));
        WriteBorderSide(StringTable2.Lookup(-2076939395));
        WriteBorderSide(StringTable2.Lookup(-2076799633));
        visitor.WriteCellSpacing(borders);
    }

    void WriteBorderSide(string side)
    {
        WriteBorderSize(side);
        WriteBorderStyle(side);
        WritePadding(side);
        visitor.WriteBorderWidth(properties.GetBorders(), side);
    }

    void WriteBorderStyle(string side)
    {
        Border border = properties.GetBorders().czrp(side);
        if (border != null)
        {
            // A border that the static czrp check accepts is formatted by the visitor; any other
            // present border gets a fixed looked-up value. Absent borders write nothing.
            string style = BorderSet4.czrp(border) ? visitor.FormatBorder(border) : StringTable2.Lookup(-2076936680);
            visitor.GetContentWriter().cmvb(string.Format(StringTable2.Lookup(-2076601992), side), style);
        }
    }

    void WriteBorderSize(string side)
    {
        if (properties.GetBorders().czrq()) return;
        Border border = properties.GetBorders().czrp(side);
        if (border != null)
            visitor.GetContentWriter().cmvb(string.Format(StringTable2.Lookup(-2076581007), side), visitor.FormatLength(UnitConverter.dprs(border.fcjs())));
    }

    void WritePadding(string side)
    {
        visitor.GetContentWriter().cmvb(string.Format(StringTable2.Lookup(-2076602004), side), FormatPadding(side));
    }

    /// <summary>
    /// The side name selects the margin. The padding is written for every side, even when that side
    /// has no border.
    /// </summary>
    string FormatPadding(string side)
    {
        int padding = properties.GetMarginByName(side);
        return visitor.FormatLength(padding);
    }

    void WriteIndent(AttributeWriter2 writer)
    {
        // Only the attribute name depends on the rule: AtLeast picks one name, every other rule
        // the other. The value clys is written under whichever name was chosen.
        string name = properties.clyt == LineSpacingRule.AtLeast ? StringTable2.Lookup(-2076601231) : StringTable2.Lookup(-2076601266);
        writer.cmvb(name, properties.clys);
    }

    bool HasAttributes(bool inTable, bool isNormal)
    {
        // Attributes are written when any handled property survived the counter adjustments, or
        // when the cell, nested, clyw, normal-style or table condition holds.
        return (properties.clyh > 0 || IsInCell() || IsNested() || properties.clyw) | isNormal | inTable;
    }

    void WriteTextJustify(ILegacyCollection node, AttributeWriter2 writer)
    {
        // The grid value is read from the current section only for paragraphs. A non-integer would
        // make the cast throw, and null or 0 means no grid.
        object gridValue = node is Paragraph ? visitor.GetCurrentSection().fifw().GetValue(2350) : null;
        bool hasGrid = gridValue != null && (int)gridValue > 0;

        // Because && binds tighter, this reads as in-cell OR (nested AND no grid). An in-cell
        // paragraph is always overridden, whatever clyl held.
        if (IsInCell() || IsNested() && !hasGrid)
        {
            properties.clyl = StringTable2.Lookup(-2076800281);
        }
        else if (IsNested() && hasGrid && properties.clyl == null)
        {
            // A nested paragraph with a grid keeps any alignment already collected and only falls
            // back to this value when clyl is still null.
            properties.clyl = StringTable2.Lookup(-2076799657);
        }

        writer.cmvb(StringTable2.Lookup(-2076601200), properties.clyl);
    }

    /// <summary>
    /// Nothing happens unless key 1450 or 1500 produced a value. Otherwise the container is opened
    /// if needed and one element is written. Its length is the total text length of all runs, with
    /// 0 written as 1; for example, runs "ab" and "cde" give "5". Returns true so the caller closes
    /// the container.
    /// </summary>
    bool WriteIndentElement(ILegacyCollection node, bool started)
    {
        if (properties.clyp == null && properties.clyq == null) return started;
        if (started == false)
            visitor.GetContentWriter().efsg(StringTable2.Lookup(-2076584150));
        string length = null;
        Paragraph paragraph = node as Paragraph;
        if (paragraph != null)
        {
            int count = 0;
            foreach (Run run in paragraph.Runs)
                count += run.Text.Length;
            length = (count > 0 ? count : 1).ToString();
        }
        visitor.GetContentWriter().cmuy(StringTable2.Lookup(-2076584448), StringTable2.Lookup(-2076601158), properties.clyp ?? StringTable2.Lookup(-2076898735), StringTable2.Lookup(-2076601176), properties.clyq, StringTable2.Lookup(-2076601133), length);
        return true;
    }

    /// <summary>
    /// Absolute-position tabs found in the paragraph replace the collected clyo stops; clyo is used
    /// only when there are none. Direct paragraph tabs are merged in position order. For stops at
    /// 200 with direct tabs at 100, 200 and 300, the output is 100, 200, then 300. A direct tab at
    /// exactly the same position as a stop is consumed but not written.
    /// </summary>
    bool WriteTabStops(ILegacyCollection node, bool started)
    {
        TabStopCollection paragraphTabs;
        TabStopCollection tabs = new TabStopCollection();
        paragraphTabs = null;
        Paragraph paragraph = node as Paragraph;
        if (paragraph != null)
        {
            paragraphTabs = paragraph.fhey().finy().GetTabStops();
            tabs = GetAbsolutePositionTabs(paragraph);
        }
        // A non-paragraph node keeps the empty collection, so it always falls back to clyo.
        if (tabs.Count == 0)
            tabs = properties.clyo;
        if (tabs == null || tabs.Count == 0)
            return false;
        int next = 0;
        bool first = true;
        for (int i = 0; i < tabs.Count; i++)
        {
            TabStop tab = tabs[i];
            int position = tab.fiqw();
            if (paragraphTabs != null)
                for (; next < paragraphTabs.Count && paragraphTabs[next].fiqw() <= position; next++)
                {
                    TabStop other = paragraphTabs[next];
                    if (other.fiqw() < position)
                        first = WriteTabStop(other, first, started);
                }
            first = WriteTabStop(tab, first, started);
        }

        // Writes the direct tabs that lie past the last stop.
        while (paragraphTabs != null && next < paragraphTabs.Count)
            first = WriteTabStop(paragraphTabs[next++], first, started);

        // If every stop was skipped for an unsupported alignment, nothing was opened, so nothing
        // is closed and false is returned.
        if (first)
            return false;
        visitor.GetContentWriter().efsh(StringTable2.Lookup(-2076601152));
        return true;
    }

    /// <summary>
    /// Only direct SpecialChar children (no deep search) that are AbsolutePositionTab with a
    /// nonzero fcdj become stops, and they are kept in child order.
    /// </summary>
    static TabStopCollection GetAbsolutePositionTabs(Paragraph paragraph)
    {
        TabStopCollection tabs = new TabStopCollection();
        foreach (Node child in paragraph.GetChildNodes(NodeType.SpecialChar, false))
        {
            AbsolutePositionTab tab = child as AbsolutePositionTab;
            if (tab != null && tab.fcdj() != 0)
            {
                TabStop stop = new TabStop(FormatHelper3.GetTabPosition(paragraph, tab), FormatHelper3.ToTabAlignment(tab.fcdj()), FormatHelper3.ToTabLeader(tab.fcdl()));
                tabs.Add(stop);
            }
        }
        return tabs;
    }

    /// <summary>
    /// Returns `first` unchanged when the alignment converts to null, so a skipped stop opens
    /// nothing. Otherwise it opens the containers on the first written stop and returns false. The
    /// position is written relative to clyk: a stop at 2000 with clyk 720 gives 1280.
    /// </summary>
    bool WriteTabStop(TabStop tab, bool first, bool started)
    {
        TabAlignment alignment = tab.Alignment;
        if (ValueConverter2.bnsa(alignment, visitor.GetWarningCallback()) == null) return first;
        AttributeWriter2 writer = visitor.GetContentWriter();
        if (first)
        {
            if (started == false)
                writer.efsg(StringTable2.Lookup(-2076584150));
            writer.efsg(StringTable2.Lookup(-2076601152));
        }
        writer.cmuy(StringTable2.Lookup(-2076583968), StringTable2.Lookup(-2076599405), ValueConverter2.bnsa(alignment, visitor.GetWarningCallback()), StringTable2.Lookup(-2076601110), ValueConverter2.bnsb(tab.Leader), StringTable2.Lookup(-2076600559), ValueConverter2.bnsa(tab.Leader), StringTable2.Lookup(-2076600519), alignment == TabAlignment.Decimal ? StringTable2.Lookup(-2076897292) : null, StringTable2.Lookup(-2076600536), visitor.FormatLength(tab.fiqw() - properties.clyk));
        return false;
    }

    void CollectProperties(ILegacyCollection node, PropertyMap map, bool inTable)
    {
        // clyk must be set before the tabs are written; it is reassigned on each pass.
        properties.clyk = GetLeftIndent(node);
        PropertyMap effective = awbu(node, map, inTable);
        ParagraphFormat format = GetParagraphFormat(node);
        // Map values are processed before the section, alignment and auto-spacing steps, because
        // those steps read and adjust what processing stored, such as clze, clyx, clyi and
        // KeepWithNext.
        ProcessProperties(node, effective, inTable);
        ApplySectionProperties(node);
        ApplyAlignment(node, format);
        ApplySpaceBeforeAuto(node);
        ApplySpaceAfterAuto(node);

        // For auto-height frame paragraphs, both margins are zeroed last, which overrides any
        // spacing set above.
        if (IsAutoHeightFrame(node as Paragraph))
        {
            properties.SetLeftMargin(0);
            properties.SetRightMargin(0);
        }
    }

    void ProcessProperties(ILegacyCollection node, PropertyMap map, bool inTable)
    {
        // Null values are skipped. A key raises clyh only when its handler returns true, and
        // helpers called from there may lower it again.
        for (int i = 0; i < map.Count(); i++)
        {
            object value = map.ValueAt(i);
            if (value != null)
            {
                int key = map.KeyAt(i);
                if (ProcessProperty(node, map, inTable, key, value))
                    properties.clyh++;
            }
        }
    }

    bool ProcessProperty(ILegacyCollection node, PropertyMap map, bool inTable, int key, object value)
    {
        // The grouped handlers are tried in this order, and the first one that returns true claims
        // the key. Keys that none of them claim fall through to the switch.
        if (ProcessSpacingAndAlignment(node, key, value) || ProcessLayoutProperty(node, inTable, key, value) || ProcessBorder(key, value) || ProcessShadingAndNumbering(map, key, value))
            return true;
        switch (key)
        {
            case 1470:
                if ((bool)value)
                {
                    properties.clyw = true;
                    return true;
                }
                return false;
            case 1260:
                if ((bool)value)
                {
                    properties.clyz = StringTable2.Lookup(-2076897078);
                    return true;
                }
                return false;
            case 1130:
                ApplyBidi(value);
                return true;
            case 10010:
                // Stores the owner for the second pass in WriteNodeWithOptions. It returns false,
                // so the owner does not count as an attribute.
                properties.SetOwner((CellStyleInfo)value);
                return false;
            case 1060:
                properties.clyl = (bool)value ? StringTable2.Lookup(-2076800281) : StringTable2.Lookup(-2076768867);
                return true;
            case 1560:
                properties.SetSecondaryName((bool)value ? StringTable2.Lookup(-2076433744) : StringTable2.Lookup(-2076431165));
                return true;
            case 1022:
            case 1030:
            case 1070:
            case 1080:
            case 1100:
            case 1125:
            case 1145:
            case 1155:
            case 1165:
            case 1175:
            case 1205:
            case 1225:
            case 1250:
            case 1270:
            case 1390:
            case 1400:
            case 1440:
            case 1585:
            case 1590:
            case 1592:
            case 1593:
            case 1594:
            case 1595:
            case 1610:
            case 1620:
            case 1630:
            case 1640:
                // These keys write nothing and only report a formatting loss to the visitor. Key
                // 1580 does the same with the two flags swapped.
                visitor.WarnFormattingLoss(key, StringTable2.Lookup(-2076890679), true, false);
                return false;
            case 1580:
                visitor.WarnFormattingLoss(key, StringTable2.Lookup(-2076890679), false, true);
                return false;
            default:
                return false;
        }
    }

    bool ProcessShadingAndNumbering(PropertyMap map, int key, object value)
    {
        switch (key)
        {
            case 1460:
                properties.SetPrimaryName(FormatHelper3.FormatShading((Shading)value));
                if (properties.GetPrimaryName() == null)
                    return false;
                return true;
            case 1450:
                // Returns false, so this does not count by itself; the indent element is written
                // separately by WriteIndentElement.
                properties.clyp = ((int)value).ToString();
                return false;
            case 1500:
                // The length is kept only if key 1450 is in the same map, so a map holding only
                // 1500 produces nothing.
                if (map.ContainsKey(1450))
                    properties.clyq = visitor.FormatLength((int)value);
                return false;
            default:
                return false;
        }
    }

    bool ProcessBorder(int key, object value)
    {
        return properties.ValidateBorder(key, value);
    }

    bool ProcessSpacingAndAlignment(ILegacyCollection node, int key, object value)
    {
        switch (key)
        {
            case 1150:
                ApplySpacing(node, value, 1150);
                return true;
            case 1160:
                ApplySpacing(node, value, 1160);
                return true;
            case 1170:
                ApplyRightIndent(node, value);
                return true;
            case 1020:
                properties.SuppressAutoHyphens = true;
                // Setting SuppressAutoHyphens here is what ApplyAlignment later reads as "an
                // alignment key was present".
                properties.clze = (ParagraphAlignment)value;
                return true;
            case 1510:
                properties.SetLeftMargin(ValueConverter2.bnsa((BaselineAlignment)value));
                return true;
            default:
                return false;
        }
    }

    bool ProcessLayoutProperty(ILegacyCollection node, bool inTable, int key, object value)
    {
        Style style = node as Style;
        // The looked-up style name disables the two border-flag keys below.
        bool isListParagraph = style != null && style.Name == StringTable2.Lookup(-2076829780);
        switch (key)
        {
            case 1230:
                properties.KeepWithNext = (bool)value;
                return false;
            case 1210:
                properties.clyi = (bool)value;
                return false;
            case 1200:
                properties.SetLeftMargin((int)value);
                return true;
            case 1220:
                // Inside a table this key is ignored and not counted.
                if (inTable)
                    return false;
                ApplySpaceAfter(node, value);
                return true;
            case 1650:
                ApplyLineSpacing(node, value);
                return true;
            case 1240:
                properties.clza = (bool)value ? StringTable2.Lookup(-2076584169) : StringTable2.Lookup(-2076936680);
                return true;
            case 1050:
                ApplyBorderFlag(value, isListParagraph, ref properties.clyu);
                return true;
            case 1040:
                ApplyBorderFlag(value, isListParagraph, ref properties.BorderColor);
                return true;
            case 1140:
                ApplyTabStops(value);
                return true;
            case 1090:
                // Writes only when the value is false; key 1410 below writes only when it is true.
                if ((bool)value)
                    return false;
                properties.DropCapText = StringTable2.Lookup(-2076255345);
                return true;
            case 1410:
                if (!(bool)value)
                    return false;
                properties.FrameText = StringTable2.Lookup(-2076584135);
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// True only for a paragraph that passes fhew() or IsPlainParagraph and whose ParagraphFormat
    /// height rule is Auto.
    /// </summary>
    static bool IsAutoHeightFrame(Paragraph paragraph)
    {
        if (paragraph != null)
        {
            if (paragraph.fhew() || OdtWriterVisitor.IsPlainParagraph(paragraph))
            {
                if (paragraph.ParagraphFormat != null)
                    return paragraph.ParagraphFormat.fhgw() == HeightRule.Auto;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs only when clyi was set and the left margin is not int.MinValue. int.MinValue is the
    /// value this method and ApplySpaceAfterAuto store when they clear a margin, so a later pass
    /// returns early here. A paragraph whose fgzc() is null gets that marker and gives back one
    /// count; anything else gets 280.
    /// </summary>
    void ApplySpaceBeforeAuto(ILegacyCollection node)
    {
        if (properties.clyi == false || properties.GetLeftMargin() == int.MinValue)
            return;
        Paragraph paragraph = node as Paragraph;
        if (paragraph != null && paragraph.fgzc() == null)
        {
            properties.SetLeftMargin(int.MinValue);
            properties.clyh--;
            return;
        }
        properties.SetLeftMargin(280);
    }

    /// <summary>
    /// Mirrors ApplySpaceBeforeAuto, using KeepWithNext, fgzh() and the right margin.
    /// </summary>
    void ApplySpaceAfterAuto(ILegacyCollection node)
    {
        if (properties.KeepWithNext == false || properties.GetRightMargin() == int.MinValue)
            return;
        Paragraph paragraph = node as Paragraph;
        if (paragraph != null && paragraph.fgzh() == null)
        {
            properties.SetRightMargin(int.MinValue);
            properties.clyh--;
            return;
        }
        properties.SetRightMargin(280);
    }

    static ParagraphFormat GetParagraphFormat(ILegacyCollection node)
    {
        Paragraph paragraph = node as Paragraph;
        if (paragraph != null) return paragraph.ParagraphFormat;
        Style style = node as Style;
        if (style != null) return style.ParagraphFormat;
        return null;
    }

    /// <summary>
    /// Writes a fixed value only when the flag is true and the node is not the named style.
    /// Otherwise it cancels the count that ProcessProperty will add.
    /// </summary>
    void ApplyBorderFlag(object value, bool isListParagraph, ref string target)
    {
        if ((bool)value && isListParagraph == false)
            target = StringTable2.Lookup(-2076936575);
        else
            properties.clyh--;
    }

    void ApplyTabStops(object value)
    {
        if (value != null && ((TabStopCollection)value).Count != 0)
            properties.clyo = (TabStopCollection)value;
        // Always cancels the count, so tab stops alone never make HasAttributes true;
        // WriteTabStops outputs them on its own.
        properties.clyh--;
    }

    void ApplyLineSpacing(ILegacyCollection node, object value)
    {
        LineSpacing2 spacing = (LineSpacing2)value;
        // The rule is always stored, because WriteIndent picks its attribute name from it even
        // when no value is written.
        properties.clyt = spacing.GetRule();
        bool isParagraph = node is Paragraph;
        bool relative = isParagraph && ((Paragraph)node).fhfa().HasRelativeVerticalPosition();
        bool supported = isParagraph | node is Style;
        // The value is written only for paragraphs and styles, and not for a paragraph that has a
        // relative vertical position.
        if (relative == false && supported)
            properties.clys = FormatLineSpacing(spacing);
        else
            properties.clyh--;
    }

    void ApplyRightIndent(ILegacyCollection node, object value)
    {
        Paragraph paragraph = node as Paragraph;
        bool direct = paragraph != null && paragraph.fhfa().GetValue(1170) != null && paragraph.ParagraphFormat.IsHeading == false;
        // Written when there is no paragraph, when the value is non-negative, when the paragraph
        // is not a list item, or when it holds a non-heading direct value. `|` evaluates `direct`
        // regardless; it was computed above anyway.
        if ((paragraph == null || (int)value >= 0 || paragraph.IsListItem == false) | direct)
        {
            int indent = AdjustForOdtList(paragraph, 1170, (int)value);
            properties.clyr = visitor.FormatLength(indent);
        }
        else
            properties.clyh--;
    }

    void ApplySpacing(ILegacyCollection node, object value, int key)
    {
        Paragraph paragraph = node as Paragraph;
        if (ShouldWriteSpacing(paragraph, key))
        {
            int spacing = AdjustForOdtList(paragraph, key, (int)value);
            SetSpacing(key, spacing);
            MarkInCell(node);
        }
        else
            properties.clyh--;
    }

    /// <summary>
    /// Only called with 1150 or 1160; any other key throws.
    /// </summary>
    void SetSpacing(int key, int value)
    {
        switch (key)
        {
            case 1150:
                properties.SetBottomMargin(value);
                break;
            case 1160:
                properties.SetTopMargin(value);
                break;
            default:
                throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076600493), key));
        }
    }

    /// <summary>
    /// Changes the value only for list-item paragraphs in documents originally loaded as ODT, whose
    /// list level passes the HasNoTrailingChar check as false and holds the key. The level's value
    /// is then subtracted: 1440 with a level value of 720 gives 720.
    /// </summary>
    static int AdjustForOdtList(Paragraph paragraph, int key, int value)
    {
        if (paragraph == null) return value;
        Document document = paragraph.Document as Document;
        if (document == null) return value;
        if (document.OriginalLoadFormat != LoadFormat.Odt) return value;
        if (paragraph.IsListItem == false) return value;
        ListLevel level = paragraph.fhgg();
        if (OdtDocumentWriter.HasNoTrailingChar(level)) return value;
        ParagraphFormatData2 levelFormat = level.fggz();
        if (levelFormat.HasKey(key) == false) return value;
        return value - (int)levelFormat[key];
    }

    /// <summary>
    /// Uses the node's direct value, adjusted for ODT lists, when there is one. Otherwise an
    /// ODT-loaded paragraph uses its Original-revision value, or 0. Any other node falls back to
    /// GetState, or 0.
    /// </summary>
    static int GetLeftIndent(ILegacyCollection node)
    {
        Paragraph paragraph = node as Paragraph;
        object direct = node.GetValue(1160);
        if (direct != null)
        {
            int indent = (int)direct;
            return AdjustForOdtList(paragraph, 1160, indent);
        }
        if (paragraph != null)
        {
            Document document = paragraph.Document as Document;
            if (document != null && document.OriginalLoadFormat == LoadFormat.Odt)
            {
                object original = paragraph.fhey().finj(1160, RevisionsView.Original);
                if (original == null)
                    return 0;
                return (int)original;
            }
        }
        object inherited = node.GetState(1160);
        if (inherited != null)
            return (int)inherited;
        return 0;
    }

    static bool ShouldWriteSpacing(Paragraph paragraph, int key)
    {
        bool direct = paragraph != null && paragraph.fhfa().GetValue(key) != null && paragraph.ParagraphFormat.IsHeading == false;
        // Skipped only for a list item whose level holds the key and that has no direct
        // non-heading value. Non-paragraph nodes always write.
        return (paragraph == null || paragraph.IsListItem == false || paragraph.fhgg().fggz().GetValue(key) == null) | direct;
    }

    /// <summary>
    /// A false value stores one looked-up value. A true value stores another only when the first
    /// section's key 2120 is nonzero. Otherwise the count from key 1130 is cancelled.
    /// </summary>
    void ApplyBidi(object value)
    {
        if ((bool)value == false)
        {
            properties.clyx = StringTable2.Lookup(-2076897078);
            return;
        }
        object sectionValue = visitor.GetDocument().FirstSection.fifw().GetValue(2120);
        if (sectionValue != null && (int)sectionValue != 0)
        {
            properties.clyx = StringTable2.Lookup(-2076897058);
            return;
        }
        properties.clyh--;
    }

    /// <summary>
    /// For a paragraph, the value is kept only when there is no following paragraph, or when its
    /// key 1200 is absent or smaller than this value. A following 1200 value under suppressed
    /// hyphenation counts as 280. With a value of 240, a following 120 keeps it, and a following
    /// 360 drops it and cancels the count.
    /// </summary>
    void ApplySpaceAfter(ILegacyCollection node, object value)
    {
        Paragraph paragraph = node as Paragraph;
        if (paragraph != null)
        {
            Paragraph nextParagraph = paragraph.fgzh() as Paragraph;
            if (nextParagraph == null)
            {
                properties.SetRightMargin((int)value);
                MarkInCell(paragraph);
                return;
            }
            object nextBefore = nextParagraph.fhfa()[1200];
            if (nextBefore != null && nextParagraph.fhfa().GetSuppressHyphenation())
                nextBefore = 280;
            if (nextBefore == null || (int)nextBefore < (int)value)
            {
                properties.SetRightMargin((int)value);
                MarkInCell(paragraph);
                return;
            }
            properties.clyh--;
        }
        else
            properties.SetRightMargin((int)value);
    }

    void MarkInCell(ILegacyCollection node)
    {
        Paragraph paragraph = node as Paragraph;
        if (paragraph == null) return;
        if (paragraph.IsInCell)
            visitor.SetWarningEnabled(true);
    }

    /// <summary>
    /// Only the first paragraph of a section body can set clyx from keys 2180 or 2110, or the
    /// content language. The content language is set only outside cells and nested contexts. Any
    /// paragraph whose clyx holds the looked-up value, and whose clyy is not yet valid, then gets
    /// clyy from key 2180 or a fixed default.
    /// </summary>
    void ApplySectionProperties(ILegacyCollection node)
    {
        SectionProperties sectionProperties;
        Paragraph paragraph = node as Paragraph;
        if (paragraph == null) return;
        Section section = paragraph.ParentSection;
        sectionProperties = section.fifw();
        if (paragraph == section.Body.FirstParagraph)
        {
            object first = sectionProperties.GetValue(2180);
            object second = sectionProperties.GetValue(2110);
            if (first != null || second != null)
                properties.clyx = StringTable2.Lookup(-2076897078);
            if (sectionProperties.ehna() && IsInCell() == false && IsNested() == false)
            {
                properties.ContentLanguage = NumberFormatter3.dxgm(sectionProperties.ehnu());
                properties.clyh++;
            }
        }
        if (properties.clyx != StringTable2.Lookup(-2076897078) || StringHelper.IsValid(properties.clyy))
            return;
        object startValue = sectionProperties.GetValue(2180);
        properties.clyy = startValue != null ? NumberFormatter3.dxgm((int)startValue) : StringTable2.Lookup(-2076898735);
        properties.clyh++;
    }

    void ApplyAlignment(ILegacyCollection node, ParagraphFormat format)
    {
        TextOrientation orientation = TextOrientation.Horizontal;
        CellVerticalAlignment verticalAlignment = CellVerticalAlignment.Top;
        Paragraph paragraph = node as Paragraph;
        // Records whether key 1020 was processed, because the counter corrections below depend on
        // it.
        bool hasAlignment = properties.SuppressAutoHyphens;
        ParagraphAlignment alignment = properties.clze;
        // Orientation and vertical alignment come from the cell only for in-cell paragraphs.
        // Everything else uses Horizontal and Top.
        if (paragraph != null && paragraph.IsInCell)
        {
            orientation = paragraph.fhet().fisv().agvu();
            verticalAlignment = paragraph.fhet().fisv().agvv();
        }
        string textAlign = ValueConverter2.bnsa(hasAlignment, alignment, orientation, verticalAlignment);
        if (StringHelper.IsValid(textAlign))
            properties.clym = textAlign;
        if (format != null && alignment == ParagraphAlignment.Distributed)
            properties.clyn = StringTable2.Lookup(-2076434121);
        // These corrections keep clyh in step with whether a text alignment will really be
        // written. If key 1020 was counted but produced nothing, its count is removed. If an
        // alignment appeared without key 1020, one is added.
        if (StringHelper.IsValid(properties.clym) == false && hasAlignment)
            properties.clyh--;
        if (StringHelper.IsValid(properties.clym) && hasAlignment == false)
            properties.clyh++;
        ApplyMathAlignment(node);
    }

    void ApplyMathAlignment(ILegacyCollection node)
    {
        Paragraph paragraph = node as Paragraph;
        // Runs only when no text alignment was found yet and the node is a paragraph with a direct
        // OfficeMath child. It sets a default value, replaces it for Left or Right justification,
        // and counts the result.
        if (StringHelper.IsValid(properties.clym) || paragraph == null)
            return;
        Node math = paragraph.GetChild(NodeType.OfficeMath, 0, false);
        if (math == null)
            return;
        properties.clym = StringTable2.Lookup(-2076873741);
        object justificationValue = ((OfficeMath)math).fgyi().GetValue(15010);
        if (justificationValue != null)
        {
            OfficeMathJustification justification = (OfficeMathJustification)justificationValue;
            if (justification == OfficeMathJustification.Left)
                properties.clym = StringTable2.Lookup(-2076939395);
            if (justification == OfficeMathJustification.Right)
                properties.clym = StringTable2.Lookup(-2076799633);
        }
        properties.clyh++;
    }

    internal bool IsNested()
    {
        return nested;
    }

    internal void SetNested(bool value)
    {
        nested = value;
    }

    internal bool IsInCell()
    {
        return inCell;
    }

    internal void SetInCell(bool value)
    {
        inCell = value;
    }

    string FormatLineSpacing(LineSpacing2 spacing)
    {
        // For the Multiple rule, the converted spacing is multiplied by 100 and rounded; for
        // example, a dprx result of 1.5 gives 150. Any other rule is written as a length.
        if (spacing.GetRule() == LineSpacingRule.Multiple)
            return string.Format(StringTable2.Lookup(-2076720450), NumberFormatter3.dxgm(System.Math.Round(UnitConverter.dprx(spacing.GetSpacing()) * 100)));
        return visitor.FormatLength(spacing.GetSpacing());
    }
}
