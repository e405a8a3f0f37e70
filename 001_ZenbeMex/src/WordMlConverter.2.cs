/*
 * Reads run formatting from a WordML reader into FontProperties. Send walks the child elements and
 * hands each one to SendFlagged. SendFlagged matches the element's local name and stores a value
 * under a fixed numeric property id through bvuf, reading it as a tri-state, an integer, a parsed
 * enum, a colour, a border or a shading. Elements that carry several attributes go to helper
 * methods that loop over the attributes, set what they recognise and emit a MinorFormattingLoss
 * warning for anything else. Names matched nowhere get one more try in TryReadExtendedProperty and
 * are otherwise skipped to their end.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class WordMlConverter : ChannelWriterBase
{
    public WordMlConverter()
    {
    }

    internal override void Send(DocumentWriter3 writer, FontProperties properties)
    {
        ReaderBase2 reader = writer.akhr();
        // When writer.dzbi().fgju() is true, none of the children are read here and only
        // FlushWarning runs. Otherwise the loop continues while bcub, called with a fixed table
        // string, returns true.
        if (!writer.dzbi().fgju())
        {
            while (reader.bcub(StringTable2.Lookup(-2076316807)))
            {
                SendFlagged(writer, properties, false);
            }
            return;
        }
        reader.FlushWarning();
    }

    /// <summary>
    /// The first matching name wins, and each branch reads the element's value in the form its
    /// property needs. The same table string can mean different ids in different places:
    /// -2076874028 is tri-state 268 here but colour 270 as an attribute in SendItem.
    /// </summary>
    internal override void SendFlagged(DocumentWriter3 writer, FontProperties properties, bool flag)
    {
        ReaderBase2 reader = writer.akhr();
        string name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076406370))
        {
            // The value string and the number 10 go to writer.cpzk, and its result is stored under
            // id 50.
            int value = writer.cpzk(reader.ReadValueString(), 10);
            properties.bvuf(50, value);
        }
        else if (name == StringTable2.Lookup(-2076406391))
        {
            SendItem(reader, properties);
        }
        else if (name == "b")
        {
            // Single-letter names are compared as literals. "b" and "i" store tri-states under 60
            // and 70, while their table-named counterparts store under 250 and 260.
            properties.bvuf(60, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076660855))
        {
            properties.bvuf(250, reader.ReadTriState());
        }
        else if (name == "i")
        {
            properties.bvuf(70, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076660858))
        {
            properties.bvuf(260, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076725981))
        {
            properties.bvuf(120, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076406738))
        {
            properties.bvuf(110, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076316669))
        {
            properties.bvuf(80, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076406658))
        {
            properties.bvuf(300, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076997581))
        {
            properties.bvuf(90, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2077014539))
        {
            properties.bvuf(100, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076406396))
        {
            properties.bvuf(170, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076406680))
        {
            properties.bvuf(180, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076316287))
        {
            properties.bvuf(440, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076406345))
        {
            properties.bvuf(130, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076406608))
        {
            properties.bvuf(330, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076406690))
        {
            properties.bvuf(132, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076904382))
        {
            string color = reader.ReadValueString();
            // A missing value string leaves id 160 unset instead of storing a parsed default.
            if (color != null)
            {
                properties.bvuf(160, ValueConverter8.ParseColor(color));
            }
        }
        else if (name == StringTable2.Lookup(-2076406630))
        {
            // This and the next five branches store integer values under 150, 290 ("w"), 220, 200,
            // 190 and 350.
            properties.bvuf(150, reader.ReadIntValue());
        }
        else if (name == "w")
        {
            properties.bvuf(290, reader.ReadIntValue());
        }
        else if (name == StringTable2.Lookup(-2076316185))
        {
            properties.bvuf(220, reader.ReadIntValue());
        }
        else if (name == StringTable2.Lookup(-2076936298))
        {
            properties.bvuf(200, reader.ReadIntValue());
        }
        else if (name == StringTable2.Lookup(-2077014530))
        {
            properties.bvuf(190, reader.ReadIntValue());
        }
        else if (name == StringTable2.Lookup(-2076660813))
        {
            properties.bvuf(350, reader.ReadIntValue());
        }
        else if (name == StringTable2.Lookup(-2076316632))
        {
            properties.bvuf(20, EnumTextMapper.ParseHighlightColor(reader.ReadValueString()));
        }
        else if (name == "u")
        {
            ReadUnderline(properties, reader);
        }
        else if (name == StringTable2.Lookup(-2076406366))
        {
            properties.bvuf(310, EnumTextMapper.ParseTextEffect(reader.ReadValueString()));
        }
        else if (name == StringTable2.Lookup(-2076406274))
        {
            properties.bvuf(360, reader.ReadBorder());
        }
        else if (name == StringTable2.Lookup(-2076406284))
        {
            properties.bvuf(370, reader.ReadShading());
        }
        else if (name == StringTable2.Lookup(-2076406636))
        {
            // y comes from an attribute, with 0 passed as its fallback, and x comes from the
            // element's own value. Both are stored together as IntPoint(x, y) under 880.
            int y = reader.GetAttributeInt(StringTable2.Lookup(-2076903949), 0);
            int x = reader.ReadIntValue();
            properties.bvuf(880, new IntPoint(x, y));
        }
        else if (name == StringTable2.Lookup(-2076764274))
        {
            properties.bvuf(210, EnumTextMapper.ParseScriptPosition(reader.ReadValueString()));
        }
        else if (name == StringTable2.Lookup(-2076849680))
        {
            properties.bvuf(265, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076874028))
        {
            properties.bvuf(268, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076406570))
        {
            properties.bvuf(770, EnumTextMapper.ParseEmphasisMark(reader.ReadValueString()));
        }
        else if (name == StringTable2.Lookup(-2076887589))
        {
            ReadCharSymbol(properties, reader);
        }
        else if (name == StringTable2.Lookup(-2076327480))
        {
            ReadLanguage(properties, reader);
        }
        else if (name == StringTable2.Lookup(-2076660817))
        {
            ReadLayoutState(properties, reader);
        }
        else if (name == StringTable2.Lookup(-2076406617))
        {
            properties.bvuf(10, reader.ReadTriState());
        }
        else if (name == StringTable2.Lookup(-2076316585))
        {
            // This element only triggers FlushWarning and stores no property.
            reader.FlushWarning();
        }
        else if (name == StringTable2.Lookup(-2076270647))
        {
            NodeListener.bvnl().dtef(properties, writer);
        }
        else if (name == StringTable2.Lookup(-2076271487))
        {
            // The value belongs to the enclosing cell, not the run. If there is no Cell ancestor,
            // ReadIntValue is never called.
            Cell cell = writer.dzba().GetAncestor(NodeType.Cell) as Cell;
            if (cell != null)
            {
                cell.fisv().bvuf(3900, reader.ReadIntValue());
            }
        }
        else if (name == "r")
        {
            NodeListener.bvnp().bqkc(writer);
        }
        else if (name == StringTable2.Lookup(-2076802111))
        {
            // This result is appended to the reader's text builder instead of being stored in
            // properties.
            reader.GetTextBuilder().Append(BoolParser.bqkc(reader, properties));
        }
        else if (name != StringTable2.Lookup(-2076873786) && !TryReadExtendedProperty(writer, properties))
        {
            reader.SkipToEnd();
        }
    }

    /// <summary>
    /// Returns false at once unless writer.bbmd() is true, and SendFlagged then skips the element.
    /// Five names are recognised. Three store toggles through afgd, afgw and afgn, and the rest
    /// pass parsed values to afgc overloads. It returns true when one of them matched.
    /// </summary>
    private static bool TryReadExtendedProperty(DocumentWriter3 writer, FontProperties properties)
    {
        if (!writer.bbmd())
        {
            return false;
        }
        ReaderBase2 reader = writer.akhr();
        string text = reader.GetLocalName();
        // Because this test is negated, the first name listed is handled in the outer else branch,
        // which calls afgd.
        if (!(text == StringTable2.Lookup(-2076406760)))
        {
            if (text == StringTable2.Lookup(-2076406762))
            {
                properties.afgw(reader.ReadToggle());
            }
            else if (text == StringTable2.Lookup(-2076406772))
            {
                properties.afgc(EnumStringConverter.ParseParagraphAlignment(reader.ReadValueString()));
            }
            else if (text == StringTable2.Lookup(-2076406302))
            {
                properties.afgc(EnumStringConverter.ParseSectionStartType(reader.ReadValueString()));
            }
            else if (text == StringTable2.Lookup(-2076406726))
            {
                properties.afgc(MathObjectReader.cyar(reader));
            }
            else
            {
                // Only here does an unknown name return false; every recognised name falls through
                // to the final return true.
                if (!(text == StringTable2.Lookup(-2076406736)))
                {
                    return false;
                }
                properties.afgn(reader.ReadToggle());
            }
        }
        else
        {
            properties.afgd(reader.ReadToggle());
        }
        return true;
    }

    /// <summary>
    /// One LayoutState6 is built from the element's attributes and always stored through afgc, even
    /// when no attribute was recognised.
    /// </summary>
    private static void ReadLayoutState(FontProperties properties, ReaderBase2 reader)
    {
        LayoutState6 state = new LayoutState6();
        while (reader.HasAttributes())
        {
            string text = reader.GetLocalName();
            // Three attributes all call derm, with an int, a parsed spacing kind or a bool. When
            // several are present, the calls happen in the order the attributes are read.
            if (!(text == StringTable2.Lookup(-2076903949)))
            {
                if (text == StringTable2.Lookup(-2076660799))
                {
                    state.derm(EnumTextMapper.ParseSpacingKind(reader.GetValue()));
                }
                else if (text == StringTable2.Lookup(-2076770133))
                {
                    state.derm(reader.ValueBool());
                }
                else if (text == StringTable2.Lookup(-2076660771))
                {
                    state.derp(reader.ValueBool());
                }
                else if (text == StringTable2.Lookup(-2076405869))
                {
                    // One exact value string sets dern(true) without being parsed as a bool; every
                    // other value goes through ValueBool.
                    if (reader.GetValue() == StringTable2.Lookup(-2076272404))
                    {
                        state.dern(true);
                    }
                    else
                    {
                        state.dern(reader.ValueBool());
                    }
                }
                else
                {
                    reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.WordML, reader.GetLocalName());
                }
            }
            else
            {
                // The integer attribute is handled in this else branch because the test above it
                // is negated.
                state.derm(reader.ValueInt());
            }
        }
        properties.afgc(state);
    }

    /// <summary>
    /// Each pass handles the attribute the reader is currently on. One attribute stores a parsed
    /// script type under 400, four others set colour properties 240, 235, 270 and 230 with the flag
    /// false, and any other attribute only produces a warning.
    /// </summary>
    internal override void SendItem(ReaderBase2 reader, FontProperties properties)
    {
        while (reader.HasAttributes())
        {
            string text = reader.GetLocalName();
            if (!(text == StringTable2.Lookup(-2076406013)))
            {
                if (text == StringTable2.Lookup(-2076661457))
                {
                    ValueConverter8.SetColorProperty(properties, 240, reader.GetValue(), false);
                }
                else if (text == StringTable2.Lookup(-2077015672))
                {
                    ValueConverter8.SetColorProperty(properties, 235, reader.GetValue(), false);
                }
                else if (text == StringTable2.Lookup(-2076874028))
                {
                    ValueConverter8.SetColorProperty(properties, 270, reader.GetValue(), false);
                }
                else if (text == StringTable2.Lookup(-2076405989))
                {
                    ValueConverter8.SetColorProperty(properties, 230, reader.GetValue(), false);
                }
                else
                {
                    reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.WordML, reader.GetLocalName());
                }
            }
            else
            {
                properties.bvuf(400, EnumTextMapper.ParseScriptType(reader.GetValue()));
            }
        }
    }

    private static void ReadUnderline(FontProperties properties, ReaderBase2 reader)
    {
        while (reader.HasAttributes())
        {
            string text = reader.GetLocalName();
            // The value attribute stores the underline kind under 140 and the colour attribute
            // stores under 450. The continue after the colour line is what keeps the warning for
            // unknown attributes from running.
            if (!(text == StringTable2.Lookup(-2076800189)))
            {
                if (text == StringTable2.Lookup(-2076904382))
                {
                    properties.bvuf(450, ValueConverter8.ParseColor(reader.GetValue()));
                    continue;
                }
                reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.WordML, reader.GetLocalName());
            }
            else
            {
                properties.bvuf(140, EnumTextMapper.ParseUnderline(reader.GetValue()));
            }
        }
    }

    private static void ReadCharSymbol(FontProperties properties, ReaderBase2 reader)
    {
        while (reader.HasAttributes())
        {
            string text = reader.GetLocalName();
            // The value attribute stores only its first character under 470, and only when
            // StringHelper.IsValid accepts it, so "AB" stores 'A'. The other recognised attribute
            // stores a parsed revision type under 460.
            if (!(text == StringTable2.Lookup(-2076800189)))
            {
                if (text == StringTable2.Lookup(-2076311622))
                {
                    properties.bvuf(460, EnumTextMapper.ParseRevisionType(reader.GetValue()));
                    continue;
                }
                reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.WordML, reader.GetLocalName());
            }
            else if (StringHelper.IsValid(reader.GetValue()))
            {
                properties.bvuf(470, reader.GetValue()[0]);
            }
        }
    }

    private static void ReadLanguage(FontProperties properties, ReaderBase2 reader)
    {
        // Tracks whether any of the three language attributes was seen. If none was, including
        // when the element has no attributes at all, id 380 is explicitly set to 0.
        bool flag = false;
        while (reader.HasAttributes())
        {
            string text = reader.GetLocalName();
            if (!(text == StringTable2.Lookup(-2076800189)))
            {
                if (text == StringTable2.Lookup(-2077015672))
                {
                    // This attribute alone sets flag, so an element carrying only it leaves 380
                    // untouched instead of resetting it to 0.
                    properties.bvuf(390, IdentifierLookup.GetSecondaryCode(reader.GetValue()));
                    flag = true;
                }
                else if (text == StringTable2.Lookup(-2076405833))
                {
                    properties.bvuf(340, IdentifierLookup.GetSecondaryCode(reader.GetValue()));
                    flag = true;
                }
                else
                {
                    reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.WordML, reader.GetLocalName());
                }
            }
            else
            {
                properties.bvuf(380, IdentifierLookup.GetSecondaryCode(reader.GetValue()));
                flag = true;
            }
        }
        if (!flag)
        {
            properties.bvuf(380, 0);
        }
    }
}
