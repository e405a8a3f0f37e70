/*
 * Turns a TableProperties collection into control words, written through the emitter that the
 * document writer supplies. WriteRowProperties first writes the direction word. It then walks the
 * collection's entries in stored order, switching on each key to write its words, and ends with
 * the row height and horizontal then vertical positioning, read from dedicated getters. Some keys
 * are skipped in the loop because WriteDirection or the later steps consult them. The explicitOnly
 * flag limits direction, height and one entry to what the collection explicitly holds, and entries
 * tied to floating or positioned tables are written only when the properties report that state.
 */
using ZenbeMex.Tables;

internal sealed class RowPropertyWriter
{
    /// <summary>
    /// Supplies the emitter and the save options, and is also passed to BorderWriter.
    /// </summary>
    [ZenbeMex.XAttr.LinkAttribute] private readonly RtfDocumentWriter4 documentWriter;
    internal static bool LegacyExportMode;

    internal RowPropertyWriter(RtfDocumentWriter4 writer)
    {
        this.documentWriter = writer;
    }

    /// <summary>
    /// Writes the full set, as if explicitOnly were false.
    /// </summary>
    internal void WriteRowProperties(TableProperties properties)
    {
        this.WriteRowProperties(properties, false);
    }

    /// <summary>
    /// explicitOnly drops words that would otherwise come from defaults: direction needs key 4380
    /// present, row height needs key 4120, and key 4020 writes only its second and third words.
    /// </summary>
    internal void WriteRowProperties(TableProperties properties, bool explicitOnly)
    {
        // Direction is written before all entry words, so it leads the row's output.
        this.WriteDirection(properties, explicitOnly);

        for (int i = 0; i < properties.GetCount(); i++)
        {
            int id = properties.GetKeyAt(i);
            object obj = properties.GetValueAt(i);
            switch (id)
            {
                // These keys write nothing here. 4120 and 4380 instead gate WriteRowHeight and
                // WriteDirection, 4340 is checked in WriteVerticalPositioning, and the rest are
                // left out of this output.
                case 4120:
                case 4140:
                case 4170:
                case 4180:
                case 4190:
                case 4200:
                case 4330:
                case 4340:
                case 4380:
                case 5000:
                case 5010:
                case 10010:
                    break;
                case 4010:
                    {
                        TableAlignment value = (TableAlignment)obj;
                        // Bidi rows write the mirrored alignment.
                        if (properties.GetIsBidi())
                            value = TableProperties.MirrorAlignment(value);

                        this.GetEmitter().WriteControlWord(EnumNameMaps.TableAlignmentName(value));
                        break;
                    }
                case 4020:
                    {
                        // The same int goes under two words, followed by a word with no value;
                        // explicitOnly omits the first.
                        if (!explicitOnly)
                        {
                            this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629449), (int)obj);
                        }

                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629219), (int)obj);
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076665442));
                        break;
                    }
                case 4040:
                    {
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629798), (bool)obj);
                        break;
                    }
                case 4150:
                    {
                        // Written only when the properties report a horizontal position; key 4160
                        // below works the same way for the vertical one.
                        if (!properties.HasHorizontalPosition()) break;

                        this.GetEmitter().WriteControlWord(EnumNameMaps.RelativeHorizontalName((ZenbeMex.Drawing.RelativeHorizontalPosition)obj));

                        break;
                    }
                case 4160:
                    {
                        if (!properties.HasVerticalPosition()) break;

                        this.GetEmitter().WriteControlWord(EnumNameMaps.RelativeVerticalName((ZenbeMex.Drawing.RelativeVerticalPosition)obj));

                        break;
                    }
                case 4210:
                    {
                        // Floating-only entries (this one and 4220, 4270, 4280 and 4350) are
                        // skipped for tables that are not floating.
                        if (!properties.IsFloating()) break;

                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629364), (int)obj);

                        break;
                    }
                case 4220:
                    {
                        if (!properties.IsFloating()) break;

                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076649205), (int)obj);

                        break;
                    }
                case 4230:
                    {
                        // The PreferredWidth goes to the emitter together with two word names;
                        // WriteWidthPair does likewise for 4250 and 4260.
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076649019), StringTable2.Lookup(-2076649451), (PreferredWidth)obj);
                        break;
                    }
                case 4240:
                    {
                        this.GetEmitter().WriteFlag(StringTable2.Lookup(-2076629377), (bool)obj);
                        break;
                    }
                case 4250:
                    {
                        this.GetEmitter().WriteWidthPair(StringTable2.Lookup(-2076629347), StringTable2.Lookup(-2076649134), (PreferredWidth)obj);
                        break;
                    }
                case 4260:
                    {
                        this.GetEmitter().WriteWidthPair(StringTable2.Lookup(-2076629394), StringTable2.Lookup(-2076649171), (PreferredWidth)obj);
                        break;
                    }
                case 4270:
                    {
                        if (!properties.IsFloating()) break;

                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629280), (int)obj);

                        break;
                    }
                case 4280:
                    {
                        if (!properties.IsFloating()) break;

                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076649145), (int)obj);

                        break;
                    }
                case 4290:
                    {
                        // The single width value and its type are repeated under four word pairs,
                        // raw value first and type second each time.
                        PreferredWidth preferredWidth = (PreferredWidth)obj;
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629471), preferredWidth.GetRawValue());
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629234), (int)preferredWidth.Type);
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629421), preferredWidth.GetRawValue());
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629174), (int)preferredWidth.Type);
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076628995), preferredWidth.GetRawValue());
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629147), (int)preferredWidth.Type);
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629427), preferredWidth.GetRawValue());
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629072), (int)preferredWidth.Type);
                        break;
                    }
                case 4300:
                    {
                        // The value word is followed by a companion word with no value; 4310 and
                        // 4320 below use the same pattern.
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629132), (int)obj);
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076665412));

                        break;
                    }
                case 4310:
                    {
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629113), (int)obj);
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076665437));

                        break;
                    }
                case 4320:
                    {
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629159), (int)obj);
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076665459));

                        break;
                    }
                case 4350:
                    {
                        if (!properties.IsFloating()) break;

                        // The stored flag is inverted before writing, as is the one for 4360.
                        this.GetEmitter().WriteFlag(StringTable2.Lookup(-2076649160), !(bool)obj);

                        break;
                    }
                case 4360:
                    {
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629479), !(bool)obj);
                        break;
                    }
                case 4500:
                    {
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076649370), (int)obj);
                        break;
                    }
                case 4510:
                    {
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076649323), (int)obj);
                        break;
                    }
                case 4060:
                    {
                        // Border.
                        if (obj == null)
                            break;

                        // The side's word must come before the border, because BorderWriter writes
                        // the border's own words right after it; a null border writes neither. The
                        // five border cases here all follow this pattern.
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629780));
                        BorderWriter.WriteBorder(documentWriter, (ZenbeMex.Border)obj);
                        break;
                    }
                case 4080:
                    {
                        // Border.
                        if (obj == null)
                            break;

                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629208));
                        BorderWriter.WriteBorder(documentWriter, (ZenbeMex.Border)obj);
                        break;
                    }
                case 4050:
                    {
                        // Border.
                        if (obj == null)
                            break;

                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629125));
                        BorderWriter.WriteBorder(documentWriter, (ZenbeMex.Border)obj);
                        break;
                    }
                case 4070:
                    {
                        // Border.
                        if (obj == null)
                            break;

                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629098));
                        BorderWriter.WriteBorder(documentWriter, (ZenbeMex.Border)obj);
                        break;
                    }
                case 4090:
                    {
                        // Border.
                        if (obj == null)
                            break;

                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629087));
                        BorderWriter.WriteBorder(documentWriter, (ZenbeMex.Border)obj);
                        break;
                    }
                case 4100:
                    {
                        // Border.
                        if (obj == null)
                            break;

                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076629038));
                        BorderWriter.WriteBorder(documentWriter, (ZenbeMex.Border)obj);
                        break;
                    }
                case 4005:
                    {
                        // Written as a plain int, with no floating or explicitOnly check.
                        this.GetEmitter().WriteControlWord(StringTable2.Lookup(-2076621600), (int)obj);
                        break;
                    }
                // Keys not listed here write nothing.
                default:
                    break;
            }
        }

        // These come after all entry words and read dedicated getters rather than the loop's
        // entries.
        this.WriteRowHeight(properties, explicitOnly);
        this.WritePositioning(properties);
    }

    private void WriteDirection(TableProperties properties, bool explicitOnly)
    {
        // With ExportCompactSize on, no direction word is written at all.
        if (!documentWriter.GetSaveOptions().ExportCompactSize)
        {
            if (!explicitOnly || properties.ContainsKey(4380))
                GetEmitter().WriteControlWord(properties.GetIsBidi() ? StringTable2.Lookup(-2076629499) : StringTable2.Lookup(-2076629493));
        }
    }

    private void WriteRowHeight(TableProperties properties, bool explicitOnly)
    {
        if (explicitOnly && !properties.ContainsKey(4120))
            return;

        // One word carries every rule, told apart by sign: AtLeast writes the height, Exactly its
        // negation, and Auto or any other rule writes 0. For example, height 300 gives 300, -300
        // or 0.
        switch (properties.GetHeightRule())
        {
            case ZenbeMex.HeightRule.AtLeast:
                GetEmitter().WriteControlWord(StringTable2.Lookup(-2076649413), properties.GetHeight());
                break;
            case ZenbeMex.HeightRule.Exactly:
                GetEmitter().WriteControlWord(StringTable2.Lookup(-2076649413), -properties.GetHeight());
                break;
            case ZenbeMex.HeightRule.Auto:
            default:
                GetEmitter().WriteControlWord(StringTable2.Lookup(-2076649413), 0);
                break;
        }
    }

    private void WritePositioning(TableProperties properties)
    {
        WriteHorizontalPositioning(properties);
        WriteVerticalPositioning(properties);
    }

    private void WriteVerticalPositioning(TableProperties properties)
    {
        // The sign of the wrap distance picks the word, but the value written keeps its sign; the
        // offset in WriteHorizontalPositioning works the same way.
        if (properties.HasWrapDistance())
            GetEmitter().WriteControlWord(properties.GetWrapDistance() < 0 ? StringTable2.Lookup(-2076648987) : StringTable2.Lookup(-2076629824), properties.GetWrapDistance());

        if (properties.HasVerticalAlignment())
        {
            ZenbeMex.Drawing.VerticalAlignment value = properties.GetVerticalAlignment();
            // Value 0 and Inline write no alignment word. Inline instead writes a separate word
            // below, unless key 4340 is present.
            if (value != 0 && value != ZenbeMex.Drawing.VerticalAlignment.Inline)
            {
                GetEmitter().WriteControlWord(EnumNameMaps.VerticalAlignmentName(value));
            }

            if (value == ZenbeMex.Drawing.VerticalAlignment.Inline && !properties.ContainsKey(4340))
            {
                GetEmitter().WriteControlWord(StringTable2.Lookup(-2076665390));
            }
        }
    }

    private void WriteHorizontalPositioning(TableProperties properties)
    {
        if (properties.HasOffset())
            GetEmitter().WriteControlWord(properties.GetOffset() < 0 ? StringTable2.Lookup(-2076648971) : StringTable2.Lookup(-2076629803), properties.GetOffset());

        if (properties.HasHorizontalAlignment())
        {
            ZenbeMex.Drawing.HorizontalAlignment value = properties.GetHorizontalAlignment();
            // An alignment of 0 writes nothing.
            if (value != 0)
            {
                GetEmitter().WriteControlWord(EnumNameMaps.HorizontalAlignmentName(value));
            }
        }
    }

    /// <summary>
    /// Fetched from the document writer on every call rather than stored.
    /// </summary>
    private Emitter GetEmitter() => documentWriter.GetRtfWriter();
}
