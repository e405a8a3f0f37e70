/*
 * Reads the children of a paragraph property element and stores each recognised setting in
 * ParagraphFormatData2 under an integer key, parsing through the reader, DocumentValueConverter
 * and the shared ParseState3. WriteElement dispatches to private readers for frames, spacing,
 * indentation, tabs and borders. Section properties are moved onto the paragraph's parent section,
 * and run-property children go to the channel writer. Unknown names are offered to a subclass
 * through the abstract handlers. When the read context skips the paragraph, only section
 * properties and two other child kinds are handled.
 */
using System;
using ZenbeMex;

internal abstract class PropertyWriterBase
{
    /// <summary>
    /// Receives run-property children through Send and unrecognised children through SendFlagged,
    /// each time with the writer and the caller's run properties.
    /// </summary>
    private readonly ChannelWriterBase channelWriter;
    /// <summary>
    /// Parses shape options into a section's attributes each time section properties are read.
    /// </summary>
    private readonly ShapeOptionsParser shapeOptionsParser;

    /// <summary>
    /// Called by WriteElement for any child it does not recognise; return true once the child is
    /// consumed, otherwise the child goes to the channel writer with the flag set to true.
    /// </summary>
    protected abstract bool HandleUnknownElement(string name, DocumentWriter3 writer, ParagraphFormatData2 data, FontProperties runProperties);

    /// <summary>
    /// Called by ReadRunProperties for any child it does not recognise; returning false makes the
    /// reader skip to the end of that child.
    /// </summary>
    protected abstract bool HandleUnknownAttribute(string name, ReaderBase2 reader, ParagraphFormatData2 data);

    protected PropertyWriterBase(ChannelWriterBase channelWriter, ShapeOptionsParser shapeOptionsParser)
    {
        this.channelWriter = channelWriter;
        this.shapeOptionsParser = shapeOptionsParser;
    }

    /// <summary>
    /// Precondition: the reader is on the property element, whose end bounds the ReadNextChild
    /// loop, and each branch consumes its child before the next pass. Returns true when a
    /// section-properties child was seen, even if there was no paragraph or parent section to apply
    /// it to.
    /// </summary>
    internal bool WriteElement(DocumentWriter3 writer, ParagraphFormatData2 data, FontProperties runProperties)
    {
        // In skip mode the dispatch below is bypassed, so none of the paragraph values are stored.
        if (writer.GetReadContext().IsSkippingParagraph())
        {
            return ReadSectionOnly(writer, runProperties);
        }

        bool hasSection = false;
        ReaderBase2 reader = writer.GetReader();
        ParseState3 state = writer.GetParseState();
        while (reader.ReadNextChild(StringTable2.Lookup(-2076316310)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076407648))
            {
                // The fallback style comes from index 1 of the writer's styles, or 0 when that
                // entry is null, and is passed to ResolveStyleIndex with the read text.
                Style baseStyle = writer.GetStyles()[1];
                int defaultIndex = baseStyle != null ? baseStyle.GetStyleIndex() : 0;
                int styleIndex = writer.ResolveStyleIndex(reader.ReadValueString(), defaultIndex);
                data.SetValue(1000, styleIndex);
            }
            else if (name == StringTable2.Lookup(-2076273591) || name == StringTable2.Lookup(-2076407434))
            {
                // Two element names share this handler, which reads the child's own children as
                // run-level values and records any list id.
                WriteCellProperties(writer, data);
            }
            else if (name == StringTable2.Lookup(-2076357972))
            {
                ReadSectionProperties(writer);
                // Set after reading, so the flag records that this child was met whether or not a
                // parent section existed.
                hasSection = true;
            }
            else if (name == StringTable2.Lookup(-2076273596))
            {
                // Most plain flags are read with ReadToggle and stored directly under their own
                // key.
                data.SetValue(1050, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076273547))
            {
                data.SetValue(1080, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076407209))
            {
                // This child is consumed without storing anything.
                reader.SkipToEnd();
            }
            else if (name == StringTable2.Lookup(-2076273562))
            {
                data.SetValue(1040, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076273514))
            {
                data.SetValue(1670, reader.ReadToggle());
                // Besides storing the toggle, the shared parse state is marked for conditional
                // formatting, whatever value the toggle has, so later parsing can see it.
                state.SetConditionalFormatting(true);
            }
            else if (name == StringTable2.Lookup(-2076273530))
            {
                data.SetValue(1060, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076273496))
            {
                data.SetValue(1660, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076273454))
            {
                ReadFrameProperties(reader, data, state);
            }
            else if (name == StringTable2.Lookup(-2076273460))
            {
                data.SetValue(1070, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076406630))
            {
                ReadSpacing(reader, data, state);
            }
            else if (name == StringTable2.Lookup(-2076273410))
            {
                data.SetValue(1470, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076273437))
            {
                data.SetValue(1100, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076407183))
            {
                data.SetValue(1585, reader.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076272880) || name == StringTable2.Lookup(-2076272860))
            {
                data.SetValue(1130, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076272834))
            {
                data.SetValue(1410, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076272829))
            {
                ReadBorders(reader, data);
            }
            else if (name == StringTable2.Lookup(-2076272776))
            {
                ReadTabs(reader, data, state);
            }
            else if (name == StringTable2.Lookup(-2076405833))
            {
                data.SetValue(1560, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076406284))
            {
                data.SetValue(1460, reader.ReadShading());
            }
            else if (name == StringTable2.Lookup(-2076272779))
            {
                ReadIndentation(reader, data, state);
            }
            else if (name == StringTable2.Lookup(-2076316807))
            {
                // Run properties nested here are not stored in data; they go to the channel writer
                // through Send, without the flag used for unknown children.
                channelWriter.Send(writer, runProperties);
            }
            else if (name == StringTable2.Lookup(-2076272797))
            {
                data.SetValue(1090, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076270768))
            {
                // Like paragraph and tab alignment, orientation parsing receives the parse state
                // as well as the text.
                data.SetValue(1480, WordEnumMappings.ParseTextOrientation(reader.ReadValueString(), state));
            }
            else if (name == StringTable2.Lookup(-2076406537))
            {
                data.SetValue(1510, DocumentValueConverter.ParseBaselineAlignment(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076272745))
            {
                data.SetValue(1145, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076272709))
            {
                data.SetValue(1240, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076272727))
            {
                data.SetValue(1250, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076406608))
            {
                data.SetValue(1260, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076272702))
            {
                data.SetValue(1280, (OutlineLevel)reader.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076272673))
            {
                data.SetValue(1270, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076272655))
            {
                data.SetValue(1022, reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076407069))
            {
                data.SetValue(1020, DocumentValueConverter.ParseParagraphAlignment(reader.ReadValueString(), state));
            }
            else if (name == StringTable2.Lookup(-2076273127))
            {
                data.SetValue(1590, DocumentValueConverter.ParseLineRange(reader.ReadValueString()));
            }
            else
            {
                // Unknown elements go to the subclass first; they are sent as flagged to the
                // channel writer only when the subclass returns false.
                if (!HandleUnknownElement(reader.GetLocalName(), writer, data, runProperties))
                {
                    channelWriter.SendFlagged(writer, runProperties, true);
                }
            }
        }
        return hasSection;
    }

    /// <summary>
    /// Skip-mode counterpart of WriteElement with the same loop bound and return meaning: section
    /// properties are still applied, two child names go to the channel writer with the flag false,
    /// and every other child only triggers FlushWarning.
    /// </summary>
    private bool ReadSectionOnly(DocumentWriter3 writer, FontProperties runProperties)
    {
        bool hasSection = false;
        ReaderBase2 reader = writer.GetReader();
        while (reader.ReadNextChild(StringTable2.Lookup(-2076316310)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076357972))
            {
                ReadSectionProperties(writer);
                hasSection = true;
            }
            else if (reader.GetLocalName() == StringTable2.Lookup(-2076887458) || reader.GetLocalName() == StringTable2.Lookup(-2076887506))
            {
                channelWriter.SendFlagged(writer, runProperties, false);
            }
            else
            {
                reader.FlushWarning();
            }
        }
        return hasSection;
    }

    /// <summary>
    /// The current node is cast to Paragraph; a null node passes the cast and changes nothing, as
    /// does a paragraph without a parent section.
    /// </summary>
    private void ReadSectionProperties(DocumentWriter3 writer)
    {
        Paragraph paragraph = (Paragraph)writer.GetCurrentNode();
        if (paragraph != null && paragraph.ParentSection != null)
        {
            // Pending section entries are copied into the parent section's attributes before shape
            // options are parsed into the same attributes.
            writer.PendingSectionProperties.CopyEntriesTo(paragraph.ParentSection.GetSectionAttributes());
            shapeOptionsParser.ReadShapeOptions(writer, paragraph.ParentSection.GetSectionAttributes());
            // When pending entries exist they replace the writer's current section properties. The
            // pending set is then cleared so the same entries are not copied into another section
            // later.
            if (writer.PendingSectionProperties.Count() > 0)
            {
                writer.GetCurrentSectionProperties().Clear();
                writer.PendingSectionProperties.CopyEntriesTo(writer.GetCurrentSectionProperties());
                writer.PendingSectionProperties.Clear();
            }
        }
    }

    /// <summary>
    /// Reads the current element's children through ReadRunProperties, then adds the resulting list
    /// id to the writer's ListIds unless it is 0, which counts as no list.
    /// </summary>
    internal void WriteCellProperties(DocumentWriter3 writer, ParagraphFormatData2 data)
    {
        ReaderBase2 reader = writer.GetReader();
        ReadRunProperties(reader, data);
        if (data.GetListId() != 0)
        {
            writer.ListIds.Add(data.GetListId());
        }
    }

    /// <summary>
    /// Reads the frame attributes one by one. Height rule and height come as separate attributes
    /// but are stored together as one HeightSpec, and only when either was present. A missing rule
    /// stays AtLeast and a missing height stays 0, so a lone h that converts to 300 gives
    /// HeightSpec(AtLeast, 300).
    /// </summary>
    private static void ReadFrameProperties(ReaderBase2 reader, ParagraphFormatData2 data, ParseState3 state)
    {
        bool hasHeight = false;
        HeightRule heightRule = HeightRule.AtLeast;
        int height = 0;
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076273150) || name == StringTable2.Lookup(-2076273056))
            {
                data.SetValue(1440, DocumentValueConverter.ParseDropCapPosition(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076273092) || name == StringTable2.Lookup(-2076273106))
            {
                data.SetValue(1320, DocumentValueConverter.ParseRelativeHorizontalPosition(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076273064) || name == StringTable2.Lookup(-2076273078))
            {
                data.SetValue(1330, DocumentValueConverter.ParseRelativeVerticalPosition(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076273084) || name == StringTable2.Lookup(-2076272982))
            {
                data.SetValue(1290, DocumentValueConverter.ParseHorizontalAlignment(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076273034) || name == StringTable2.Lookup(-2076272987))
            {
                data.SetValue(1300, DocumentValueConverter.ParseVerticalAlignment(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076272404))
            {
                data.SetValue(1450, reader.ValueInt());
            }
            else if (name == StringTable2.Lookup(-2076406502) || name == StringTable2.Lookup(-2076272961))
            {
                heightRule = DocumentValueConverter.ParseHeightRule(reader.GetValue());
                hasHeight = true;
            }
            else if (name == "h")
            {
                // Distances such as h, w, x and y are converted with ReadIntPoints, which takes
                // the parse state.
                height = reader.ReadIntPoints(state);
                hasHeight = true;
            }
            else if (name == "w")
            {
                data.SetValue(1310, reader.ReadIntPoints(state));
            }
            else if (name == "x")
            {
                data.SetValue(1292, reader.ReadIntPoints(state));
            }
            else if (name == "y")
            {
                data.SetValue(1302, reader.ReadIntPoints(state));
            }
            else if (name == StringTable2.Lookup(-2076273007) || name == StringTable2.Lookup(-2076190496))
            {
                data.SetValue(1490, reader.ReadIntPoints(state));
            }
            else if (name == StringTable2.Lookup(-2076273012) || name == StringTable2.Lookup(-2076190475))
            {
                data.SetValue(1500, reader.ReadIntPoints(state));
            }
            else if (name == StringTable2.Lookup(-2076316681))
            {
                data.SetValue(1340, DocumentValueConverter.ParseWrapType(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076272944) || name == StringTable2.Lookup(-2076272953))
            {
                data.SetValue(1520, reader.ValueBool());
            }
        }
        if (hasHeight)
        {
            data.SetValue(1430, new HeightSpec(heightRule, height));
        }
    }

    /// <summary>
    /// Each indentation value has several attribute names. Some names first call MarkLogicalIndents
    /// on the shared state and then store under the same key as their counterpart. Others store the
    /// negated value under the same key, so 720 read from a negating name is stored as -720.
    /// </summary>
    private static void ReadIndentation(ReaderBase2 reader, ParagraphFormatData2 data, ParseState3 state)
    {
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076939395))
            {
                data.SetValue(1160, reader.ReadIntPoints(state));
            }
            else if (name == StringTable2.Lookup(-2077014167))
            {
                state.MarkLogicalIndents();
                data.SetValue(1160, reader.ReadIntPoints(state));
            }
            else if (name == StringTable2.Lookup(-2076799633))
            {
                data.SetValue(1150, reader.ReadIntPoints(state));
            }
            else if (name == StringTable2.Lookup(-2076934422))
            {
                state.MarkLogicalIndents();
                data.SetValue(1150, reader.ReadIntPoints(state));
            }
            else if (name == StringTable2.Lookup(-2076272907) || name == StringTable2.Lookup(-2076431681))
            {
                data.SetValue(1170, reader.ReadIntPoints(state));
            }
            else if (name == StringTable2.Lookup(-2076432501))
            {
                data.SetValue(1170, -reader.ReadIntPoints(state));
            }
            else if (name == StringTable2.Lookup(-2076272923) || name == StringTable2.Lookup(-2076276459))
            {
                data.SetValue(1165, reader.ValueInt());
            }
            else if (name == StringTable2.Lookup(-2076276476))
            {
                state.MarkLogicalIndents();
                data.SetValue(1165, reader.ValueInt());
            }
            else if (name == StringTable2.Lookup(-2076276437) || name == StringTable2.Lookup(-2076276390))
            {
                data.SetValue(1155, reader.ValueInt());
            }
            else if (name == StringTable2.Lookup(-2076276408))
            {
                state.MarkLogicalIndents();
                data.SetValue(1155, reader.ValueInt());
            }
            else if (name == StringTable2.Lookup(-2076276359) || name == StringTable2.Lookup(-2076276372))
            {
                data.SetValue(1175, reader.ValueInt());
            }
            else if (name == StringTable2.Lookup(-2076276331) || name == StringTable2.Lookup(-2076276294))
            {
                data.SetValue(1175, -reader.ValueInt());
            }
            else
            {
                // Any attribute not listed raises an UnexpectedContent warning instead of being
                // passed over silently.
                reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.Nrx, reader.GetLocalName());
            }
        }
    }

    /// <summary>
    /// Spacing before and after is stored only when non-negative. Line spacing is built from
    /// separate value and rule attributes into one LineSpacing2 and stored only if a value
    /// attribute was present, so a rule on its own is dropped.
    /// </summary>
    private static void ReadSpacing(ReaderBase2 reader, ParagraphFormatData2 data, ParseState3 state)
    {
        LineSpacing2 lineSpacing = LineSpacing2.CreateDefault();
        bool hasLineSpacing = false;
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076997276))
            {
                SetIfNonNegative(data, 1200, reader.ReadIntPoints(state));
            }
            else if (name == StringTable2.Lookup(-2076276306) || name == StringTable2.Lookup(-2076276286))
            {
                data.SetValue(1205, reader.ValueInt());
            }
            else if (name == StringTable2.Lookup(-2076276233) || name == StringTable2.Lookup(-2076276729))
            {
                // The boolean is stored only when ValueConverter8 recognises the raw text; other
                // text raises a MinorFormattingLoss warning naming the value and attribute, and
                // nothing is stored.
                if (ValueConverter8.IsKnownOption(reader.GetValue()))
                {
                    data.SetValue(1210, reader.ValueBool());
                }
                else
                {
                    reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Docx,
                        string.Format(StringTable2.Lookup(-2076276633), reader.GetValue(), reader.GetLocalName()));
                }
            }
            else if (name == StringTable2.Lookup(-2076997272))
            {
                SetIfNonNegative(data, 1220, reader.ReadIntPoints(state));
            }
            else if (name == StringTable2.Lookup(-2076276260) || name == StringTable2.Lookup(-2076276690))
            {
                data.SetValue(1225, reader.ValueInt());
            }
            else if (name == StringTable2.Lookup(-2076276705) || name == StringTable2.Lookup(-2076276643))
            {
                data.SetValue(1230, reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076795550))
            {
                lineSpacing.SetSpacing(reader.ReadIntPoints(state));
                hasLineSpacing = true;
            }
            else if (name == StringTable2.Lookup(-2076276666) || name == StringTable2.Lookup(-2076276617))
            {
                lineSpacing.SetRule(DocumentValueConverter.ParseLineSpacingRule(reader.GetValue()));
            }
        }
        if (hasLineSpacing)
        {
            NormalizeLineSpacing(lineSpacing);
            data[1650] = lineSpacing;
        }
    }

    /// <summary>
    /// Truncates the spacing to 16 bits, then turns a negative spacing into its absolute value with
    /// the Exactly rule, and finally turns Exactly with zero spacing into AtLeast. Example: 40000
    /// wraps to -25536 as a short and becomes 25536 with Exactly.
    /// </summary>
    private static void NormalizeLineSpacing(LineSpacing2 lineSpacing)
    {
        lineSpacing.SetSpacing((short)lineSpacing.GetSpacing());
        if (lineSpacing.GetSpacing() < 0)
        {
            lineSpacing.SetSpacing(Math.Abs(lineSpacing.GetSpacing()));
            lineSpacing.SetRule(LineSpacingRule.Exactly);
        }
        // Runs after the sign check, so 65536, which wraps to 0, ends with AtLeast if the rule was
        // Exactly.
        if (lineSpacing.GetRule() == LineSpacingRule.Exactly && lineSpacing.GetSpacing() == 0)
        {
            lineSpacing.SetRule(LineSpacingRule.AtLeast);
        }
    }

    /// <summary>
    /// Zero is stored; a negative value is dropped and leaves data unchanged for that key.
    /// </summary>
    private static void SetIfNonNegative(ParagraphFormatData2 data, int key, int value)
    {
        if (value >= 0)
        {
            data.SetValue(key, value);
        }
    }

    /// <summary>
    /// Builds one TabStop per matching child. Missing attributes default to left alignment, no
    /// leader and position 0, and the position is read with ReadIntPointsCeil. The collection is
    /// stored only when non-empty, so an empty tabs element leaves data unchanged for that key.
    /// </summary>
    private static void ReadTabs(ReaderBase2 reader, ParagraphFormatData2 data, ParseState3 state)
    {
        TabStopCollection tabStops = new TabStopCollection();
        while (reader.ReadNextChild(StringTable2.Lookup(-2076272776)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076315679))
            {
                TabAlignment alignment = TabAlignment.Left;
                TabLeader leader = TabLeader.None;
                int position = 0;
                while (reader.HasAttributes())
                {
                    string name = reader.GetLocalName();
                    if (name == StringTable2.Lookup(-2076800189))
                    {
                        alignment = DocumentValueConverter.ParseTabAlignment(reader.GetValue(), state);
                    }
                    else if (name == StringTable2.Lookup(-2076276558))
                    {
                        leader = DocumentValueConverter.ParseTabLeader(reader.GetValue());
                    }
                    else if (name == StringTable2.Lookup(-2076769932))
                    {
                        position = reader.ReadIntPointsCeil(state);
                    }
                }
                tabStops.Add(new TabStop(position, alignment, leader));
            }
        }
        if (tabStops.Count > 0)
        {
            data.SetValue(1140, tabStops);
        }
    }

    /// <summary>
    /// Six child names each map to their own border key through ReadBorder; children with other
    /// names get no branch here.
    /// </summary>
    private static void ReadBorders(ReaderBase2 reader, ParagraphFormatData2 data)
    {
        while (reader.ReadNextChild(StringTable2.Lookup(-2076272829)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076939414))
            {
                data.SetValue(1350, reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2076939395))
            {
                data.SetValue(1360, reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2076799589))
            {
                data.SetValue(1370, reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2076799633))
            {
                data.SetValue(1380, reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2076323474))
            {
                data.SetValue(1390, reader.ReadBorder());
            }
            else if (name == StringTable2.Lookup(-2076887394))
            {
                data.SetValue(1400, reader.ReadBorder());
            }
        }
    }

    /// <summary>
    /// The loop is bounded by the name of the element the reader is on at entry, captured before
    /// reading moves the reader. Two child names only raise MinorFormattingLoss warnings.
    /// Unrecognised names go to HandleUnknownAttribute and are skipped to their end if it returns
    /// false.
    /// </summary>
    internal void ReadRunProperties(ReaderBase2 reader, ParagraphFormatData2 data)
    {
        string parentName = reader.GetLocalName();
        while (reader.ReadNextChild(parentName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076407706))
            {
                int value = reader.ReadIntValue();
                if (value < 0)
                {
                    // Negative values are shifted by 256, so -2 is stored as 254.
                    value = 256 + value;
                }
                data.SetValue(1110, value);
            }
            else if (name == StringTable2.Lookup(-2076407006) || name == StringTable2.Lookup(-2076276563))
            {
                data.SetValue(1120, reader.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076887458))
            {
                reader.RaiseWarning(WarningType.MinorFormattingLoss, WarningSource.WordML, StringTable2.Lookup(-2076276518));
            }
            else if (name == StringTable2.Lookup(-2076873786))
            {
                reader.RaiseWarning(WarningType.MinorFormattingLoss, WarningSource.WordML, StringTable2.Lookup(-2076275909));
            }
            else if (!HandleUnknownAttribute(reader.GetLocalName(), reader, data))
            {
                reader.SkipToEnd();
            }
        }
    }
}
