/// <summary>
/// Builds a StyleSettingsBuilder tree from an XML element, reading through the reader held by a
/// ReaderContext. The static ReadElement checks the current element's name, reads its attributes,
/// then walks its children, handing each known child to a private reader and skipping the rest. The
/// private readers recurse: containers, bookmarks, tables, table items and table tails can nest one
/// another, so the recursion depth follows the input's nesting. Each reader takes its element's
/// attributes first, then loops ReadNextElement on its own element name until it returns false.
/// </summary>
internal sealed class DocumentXmlReader : ReaderBase
{
    /// <summary>
    /// Shared by every private reader. It supplies the XML reader, resolves style names and is
    /// handed to ChartFormatter2 and SectionNodeReader.
    /// </summary>
    private readonly ReaderContext context;

    /// <summary>
    /// Only ReadElement creates instances, so each instance lives for one top-level element.
    /// </summary>
    private DocumentXmlReader(ReaderContext s)
    {
        this.context = s;
    }

    /// <summary>
    /// Returns null when the current element's name does not match, having read nothing but the
    /// local name.
    /// </summary>
    internal static StyleSettingsBuilder ReadElement(ReaderContext s, string feature)
    {
        ReaderBase2 xr = s.GetReader();

        if (xr.GetLocalName() != StringTable2.Lookup(-2076312110))
        {
            return null;
        }

        // The private readers are instance methods that use the context field, so an instance is
        // created even though ReadElement itself works from s.
        DocumentXmlReader re = new DocumentXmlReader(s);

        StyleSettingsBuilder rs = new StyleSettingsBuilder(feature);
        // A missing attribute becomes an empty string rather than null, and the same holds for the
        // other attributes read with string.Empty.
        rs.SetName(xr.GetAttribute(StringTable2.Lookup(-2076325259), string.Empty));
        rs.SetLabel(xr.GetAttribute(StringTable2.Lookup(-2076313526), string.Empty));
        rs.SetDescription(xr.GetAttribute(StringTable2.Lookup(-2076312126), string.Empty));

        // Labels of each kind accumulate in document order and are set as arrays only after the
        // loop. A repeated label element adds an entry instead of replacing one, and no labels
        // gives empty arrays.
        System.Collections.Generic.List<LabelPair> primaryLabels = new System.Collections.Generic.List<LabelPair>();
        System.Collections.Generic.List<LabelPair> secondaryLabels = new System.Collections.Generic.List<LabelPair>();

        // The loop ends when ReadNextElement reports no further child of this element.
        while (xr.ReadNextElement(StringTable2.Lookup(-2076312110)))
        {
            string name = xr.GetLocalName();
            if (name == StringTable2.Lookup(-2076873805))
            {
                primaryLabels.Add(ItemReader3.ReadHeader(xr));
            }
            else if (name == StringTable2.Lookup(-2076313531))
            {
                secondaryLabels.Add(ItemReader3.ReadHeader(xr));
            }
            else if (name == StringTable2.Lookup(-2076313486))
            {
                // Items, the three sections and the root go through plain setters, so a repeated
                // child replaces the earlier value.
                rs.SetItems(ItemReader3.ReadItems(xr));
            }
            else if (name == StringTable2.Lookup(-2076312077))
            {
                rs.SetPrimarySection(re.ReadSection());
            }
            else if (name == StringTable2.Lookup(-2076312084))
            {
                rs.SetTertiarySection(re.ReadSection());
            }
            else if (name == StringTable2.Lookup(-2076312548))
            {
                rs.SetSecondarySection(re.ReadSection());
            }
            else if (name == StringTable2.Lookup(-2076312562))
            {
                rs.SetRoot(re.ReadContainer());
            }
            else if (name == StringTable2.Lookup(-2076322431))
            {
                // This call receives the whole context, not just the reader.
                rs.TabStops(ChartFormatter2.Read(s));
            }
            else
            {
                // Unrecognised children are skipped so the loop continues past them.
                ReaderBase.SkipElement(xr);
            }
        }

        rs.SetPrimaryLabels(primaryLabels.ToArray());
        rs.SetSecondaryLabels(secondaryLabels.ToArray());

        return rs;
    }

    private SectionNode ReadSection()
    {
        // The element name is captured first because three different element names share this
        // method, and the child loop must stop at the matching one.
        string elementName = Reader().GetLocalName();
        // The flag is read while the reader is still on the section element, before the child loop
        // moves away from it.
        bool flag = XmlReaderWrapper.IsTruthy(Reader().GetAttribute(StringTable2.Lookup(-2076312515), string.Empty));

        Reader().MoveToElement();
        SectionNode section = null;
        while (Reader().ReadNextElement(elementName))
        {
            if (Reader().GetLocalName() == StringTable2.Lookup(-2076312827))
            {
                // When several matching children appear, the last one read is kept.
                section = SectionNodeReader.Read(context);
            }
            else
            {
                ReaderBase.SkipElement(Reader());
            }
        }

        // With no matching child the result is null and the flag is dropped. The three setters in
        // ReadElement then receive null.
        if (section != null)
        {
            section.SetFlag(flag);
        }

        return section;
    }

    private ContainerElement ReadContainer()
    {
        ContainerElement container = new ContainerElement();
        container.SetTitle(Reader().GetAttribute(StringTable2.Lookup(-2076914704), string.Empty));
        container.SetSourceName(Reader().GetAttribute(StringTable2.Lookup(-2076313491), string.Empty));
        // Unlike the neighbouring attributes, the properties default is a looked-up string that is
        // parsed, not an empty value.
        container.SetProperties(FlagSetConverter.ParseFlagSet03(Reader().GetAttribute(StringTable2.Lookup(-2076312536), StringTable2.Lookup(-2076873746))));
        container.SetDescription(Reader().GetAttribute(StringTable2.Lookup(-2076312486), string.Empty));
        // The child list is created before the loop so the branches can append to it, and children
        // keep document order.
        container.SetChildren(new System.Collections.Generic.List<BaseNode>());

        while (Reader().ReadNextElement(StringTable2.Lookup(-2076312562)))
        {
            string name = Reader().GetLocalName();
            if (name == StringTable2.Lookup(-2076312501))
            {
                container.GetChildren().Add(ReadSessionState());
            }
            else if (name == StringTable2.Lookup(-2076760236))
            {
                container.GetChildren().Add(ReadTextRun());
            }
            else if (name == StringTable2.Lookup(-2076766412))
            {
                container.GetChildren().Add(ReadItemNode());
            }
            else if (name == StringTable2.Lookup(-2076312465))
            {
                container.GetChildren().Add(ReadShapeList());
            }
            else if (name == StringTable2.Lookup(-2076312417))
            {
                container.GetChildren().Add(ReadFieldElement());
            }
            else if (name == StringTable2.Lookup(-2076312511))
            {
                // Only containers take this child kind. Bookmarks, table items and table tails
                // send the same element name to SkipElement.
                container.GetChildren().Add(ItemReader3.ReadOptions(Reader()));
            }
            else if (name == StringTable2.Lookup(-2076312439))
            {
                container.GetChildren().Add(ReadBookmark());
            }
            else if (name == StringTable2.Lookup(-2076312562))
            {
                // A container can hold containers, and each nested call consumes its own children
                // before returning here.
                container.GetChildren().Add(ReadContainer());
            }
            else if (name == StringTable2.Lookup(-2076312452))
            {
                container.GetChildren().Add(ReadTable());
            }
            else if (name == StringTable2.Lookup(-2076322431))
            {
                // This child sets tab stops on the container itself and adds nothing to the child
                // list.
                container.TabStops(ChartFormatter2.Read(context));
            }
            else
            {
                ReaderBase.SkipElement(Reader());
            }
        }

        return container;
    }

    private SessionState3 ReadSessionState()
    {
        SessionState3 state = new SessionState3();
        state.Owner(FlagSetConverter.ParseFlagSet04(Reader().GetAttribute(StringTable2.Lookup(-2076907344), string.Empty)));
        // A missing depth attribute gives 0.
        state.Depth(Reader().GetAttributeInt(StringTable2.Lookup(-2076766488), 0));
        while (Reader().ReadNextElement(StringTable2.Lookup(-2076312501)))
        {
            string name = Reader().GetLocalName();
            if (name == StringTable2.Lookup(-2076744535))
            {
                KeyValueEntry entry = ReadEntry();
                // For a duplicate key the first entry is kept and later entries are ignored, so
                // Add never throws on a repeated key.
                if (state.GetNameList().ContainsKey(entry.GetKey()))
                {
                    continue;
                }

                state.GetNameList().Add(entry.GetKey(), entry.GetValue());
                continue;
            }

            if (name == StringTable2.Lookup(-2076322431))
            {
                state.TabStops(ChartFormatter2.Read(context));
                continue;
            }

            ReaderBase.SkipElement(Reader());
        }

        return state;
    }

    private KeyValueEntry ReadEntry()
    {
        KeyValueEntry entry = new KeyValueEntry();
        entry.SetKey(Reader().GetAttribute(StringTable2.Lookup(-2076907344), string.Empty));
        // The value is read through ReadAttribute with an empty-string default, not by attribute
        // name.
        entry.SetValue(Reader().ReadAttribute(string.Empty));

        return entry;
    }

    private TextRun5 ReadTextRun()
    {
        TextRun5 run = new TextRun5();
        // The name default is a looked-up string rather than empty. Rotation defaults to 0 before
        // Angle.FromValue, and the three flags default to false.
        run.SetName(Reader().GetAttribute(StringTable2.Lookup(-2076907344), StringTable2.Lookup(-2076936680)));
        run.SetRotation(Angle.FromValue(Reader().GetAttributeDouble(StringTable2.Lookup(-2076312389), 0d)));
        run.SetIndex(Reader().GetAttributeInt(StringTable2.Lookup(-2076312399), 0));
        run.SetPrimaryFlag(Reader().GetAttributeBool(StringTable2.Lookup(-2076312415), false));
        run.SetSecondaryFlag(Reader().GetAttributeBool(StringTable2.Lookup(-2076312366), false));
        run.SetTertiaryFlag(Reader().GetAttributeBool(StringTable2.Lookup(-2076312382), false));
        run.SetStyleName(Reader().GetAttribute(StringTable2.Lookup(-2076312334), string.Empty));

        // The style is resolved through the context only when StringHelper.IsValid accepts the
        // name. Otherwise SetStyle is never called.
        if (StringHelper.IsValid(run.GetStyleName()))
        {
            run.SetStyle(context.ResolveStyle(run.GetStyleName()));
        }

        while (Reader().ReadNextElement(StringTable2.Lookup(-2076760236)))
        {
            string name = Reader().GetLocalName();
            if (name == StringTable2.Lookup(-2076312337))
            {
                // A repeated stops child replaces the earlier array.
                run.SetStops(ReadStops());
                continue;
            }

            if (name == StringTable2.Lookup(-2076322431))
            {
                run.TabStops(ChartFormatter2.Read(context));
                continue;
            }

            ReaderBase.SkipElement(Reader());
        }

        return run;
    }

    /// <summary>
    /// Collects only children with the stop element name, in order, and returns an empty array when
    /// there are none.
    /// </summary>
    private StopEntry[] ReadStops()
    {
        System.Collections.Generic.List<StopEntry> stops = new System.Collections.Generic.List<StopEntry>();

        while (Reader().ReadNextElement(StringTable2.Lookup(-2076312337)))
        {
            if (Reader().GetLocalName() == StringTable2.Lookup(-2076311782))
            {
                stops.Add(ReadStop());
            }
            else
            {
                ReaderBase.SkipElement(Reader());
            }
        }

        return stops.ToArray();
    }

    private StopEntry ReadStop()
    {
        StopEntry stop = new StopEntry();
        stop.SetIndex(Reader().GetAttributeInt(StringTable2.Lookup(-2076325552), 0));
        // Position comes from ReadAttribute with a default of 0.
        stop.SetPosition(Reader().ReadAttribute(0d));

        return stop;
    }

    private ItemNode ReadItemNode()
    {
        ItemNode item = new ItemNode();
        // Fills the item's own store in place. No child loop runs here.
        ReadGridData(item.GetStore());

        return item;
    }

    /// <summary>
    /// Shared by item nodes, bookmarks and table items, and writes six attribute-derived lists into
    /// the grid it is given. Widths and offsets use the same default string.
    /// </summary>
    private void ReadGridData(TableGridData grid)
    {
        grid.SetRowBorders(FlagSetConverter.ParseFlagSetList05(Reader().GetAttribute(StringTable2.Lookup(-2076321803), StringTable2.Lookup(-2076936680))));
        grid.SetCellShadings(FlagSetConverter.ParseFlagSetList06(Reader().GetAttribute(StringTable2.Lookup(-2076311792), StringTable2.Lookup(-2076936327))));
        grid.SetFlags(FlagSetConverter.ParseBoolList(Reader().GetAttribute(StringTable2.Lookup(-2076311805), StringTable2.Lookup(-2076897078))));
        grid.SetWidths(FlagSetConverter.ParseIntList(Reader().GetAttribute(StringTable2.Lookup(-2076945409), StringTable2.Lookup(-2076898735))));
        grid.SetHeights(FlagSetConverter.ParseIntList(Reader().GetAttribute(StringTable2.Lookup(-2076769967), StringTable2.Lookup(-2076847721))));
        grid.SetOffsets(FlagSetConverter.ParseIntList(Reader().GetAttribute(StringTable2.Lookup(-2076829811), StringTable2.Lookup(-2076898735))));
    }

    private ElementList2 ReadShapeList()
    {
        ElementList2 list = new ElementList2();
        list.SetItems(new System.Collections.Generic.List<ShapeState>());

        while (Reader().ReadNextElement(StringTable2.Lookup(-2076312465)))
        {
            if (Reader().GetLocalName() == StringTable2.Lookup(-2076311753))
            {
                list.GetItems().Add(ReadShape());
            }
            else
            {
                ReaderBase.SkipElement(Reader());
            }
        }

        return list;
    }

    private ShapeState ReadShape()
    {
        ShapeState shape = new ShapeState();
        shape.SetStyle(FlagSetConverter.ParseFlagSet07(Reader().GetAttribute(StringTable2.Lookup(-2076311774), StringTable2.Lookup(-2076936680))));
        // Width defaults to 0 and scale to 1. For example, a shape with no scale attribute gets 1.
        shape.SetWidth(ReadDouble(StringTable2.Lookup(-2076800189), 0d));
        shape.SetScale(ReadDouble(StringTable2.Lookup(-2076311719), 1d));
        shape.SetOffset(ReadOffsetKey());
        shape.SetMargin(ReadMarginKey());

        return shape;
    }

    /// <summary>
    /// Builds a FormatKey2 from four attributes in the same order as ReadOffsetKey. Here the op
    /// code has a looked-up default instead of an empty one.
    /// </summary>
    private FormatKey2 ReadMarginKey()
    {
        OpCode3 opCode = FlagSetConverter.ParseFlagSet32(Reader().GetAttribute(StringTable2.Lookup(-2076311722), StringTable2.Lookup(-2076936680)));
        FlagSet08 mode = FlagSetConverter.ParseFlagSet08(Reader().GetAttribute(StringTable2.Lookup(-2076311744), StringTable2.Lookup(-2076766536)));
        string text = Reader().GetAttribute(StringTable2.Lookup(-2076311693), string.Empty);
        FlagSet06 shading = FlagSetConverter.ParseFlagSet06(Reader().GetAttribute(StringTable2.Lookup(-2076311710), StringTable2.Lookup(-2076936327)));
        return new FormatKey2(opCode, mode, text, shading);
    }

    private FormatKey2 ReadOffsetKey()
    {
        // The op code attribute uses the same key as the name and key attributes elsewhere, and
        // the shading attribute the same key as the grid's cell shadings.
        OpCode3 opCode = FlagSetConverter.ParseFlagSet32(Reader().GetAttribute(StringTable2.Lookup(-2076907344), string.Empty));
        FlagSet08 mode = FlagSetConverter.ParseFlagSet08(Reader().GetAttribute(StringTable2.Lookup(-2076311662), StringTable2.Lookup(-2076766536)));
        string text = Reader().GetAttribute(StringTable2.Lookup(-2076311672), string.Empty);
        FlagSet06 shading = FlagSetConverter.ParseFlagSet06(Reader().GetAttribute(StringTable2.Lookup(-2076311792), StringTable2.Lookup(-2076936327)));
        return new FormatKey2(opCode, mode, text, shading);
    }

    private FieldElement9 ReadFieldElement()
    {
        // The metrics list is created first so each matching child can be appended in order.
        FieldElement9 field = new FieldElement9(); field.SetMetrics(new System.Collections.Generic.List<LayoutMetrics5>());

        while (Reader().ReadNextElement(StringTable2.Lookup(-2076312417)))
        {
            if (Reader().GetLocalName() == StringTable2.Lookup(-2076311622))
            {
                field.GetMetrics().Add(ReadLayoutMetrics());
            }
            else
            {
                ReaderBase.SkipElement(Reader());
            }
        }

        return field;
    }

    private LayoutMetrics5 ReadLayoutMetrics()
    {
        LayoutMetrics5 metrics = new LayoutMetrics5();
        // NaN defaults keep a missing size distinct from 0, unlike ReadShape. Width and height
        // reuse ReadShape's width and scale attribute names.
        metrics.Width(ReadDouble(StringTable2.Lookup(-2076800189), double.NaN));
        metrics.Height(ReadDouble(StringTable2.Lookup(-2076311719), double.NaN));
        metrics.MaxLength(ReadDouble(StringTable2.Lookup(-2076906731), double.NaN));
        metrics.Matrix(ReadOffsetKey());
        return metrics;
    }

    /// <summary>
    /// Returns the default only when the attribute is absent. Three special tokens map to positive
    /// infinity, negative infinity and NaN, and anything else goes to NumberFormatter3.ParseDouble.
    /// </summary>
    private double ReadDouble(string attributeName, double default0)
    {
        // The cast throws InvalidCastException if the context's reader is not an XmlReaderWrapper.
        // The null default is what marks an absent attribute.
        string value = ((XmlReaderWrapper)Reader()).GetAttribute(attributeName, (string)null);
        if (value == null)
        {
            return default0;
        }

        // Tokens are compared ignoring case before any numeric parsing, so differently cased forms
        // of a token give the same value.
        if (string.Equals(value, StringTable2.Lookup(-2076311625), System.StringComparison.OrdinalIgnoreCase))
        {
            return double.PositiveInfinity;
        }

        if (string.Equals(value, StringTable2.Lookup(-2076311635), System.StringComparison.OrdinalIgnoreCase))
        {
            return double.NegativeInfinity;
        }

        if (string.Equals(value, StringTable2.Lookup(-2076311590), System.StringComparison.OrdinalIgnoreCase))
        {
            return double.NaN;
        }

        return NumberFormatter3.ParseDouble(value);
    }

    private BookmarkElement ReadBookmark()
    {
        // Name and target default to empty strings. The grid attributes come from this same
        // element before its children are read.
        BookmarkElement bookmark = new BookmarkElement();
        bookmark.SetName(Reader().GetAttribute(StringTable2.Lookup(-2076914704), string.Empty));
        bookmark.SetTarget(Reader().GetAttribute(StringTable2.Lookup(-2077024447), string.Empty));
        ReadGridData(bookmark.GetGrid());
        bookmark.SetChildren(new System.Collections.Generic.List<BaseNode>());

        // The same dispatch as the table item and tail loops, with nested bookmarks handled
        // recursively.
        while (Reader().ReadNextElement(StringTable2.Lookup(-2076312439)))
        {
            string name = Reader().GetLocalName();
            if (name == StringTable2.Lookup(-2076312501))
            {
                bookmark.GetChildren().Add(ReadSessionState());
            }
            else if (name == StringTable2.Lookup(-2076760236))
            {
                bookmark.GetChildren().Add(ReadTextRun());
            }
            else if (name == StringTable2.Lookup(-2076766412))
            {
                bookmark.GetChildren().Add(ReadItemNode());
            }
            else if (name == StringTable2.Lookup(-2076312465))
            {
                bookmark.GetChildren().Add(ReadShapeList());
            }
            else if (name == StringTable2.Lookup(-2076312417))
            {
                bookmark.GetChildren().Add(ReadFieldElement());
            }
            else if (name == StringTable2.Lookup(-2076312439))
            {
                bookmark.GetChildren().Add(ReadBookmark());
            }
            else if (name == StringTable2.Lookup(-2076312562))
            {
                bookmark.GetChildren().Add(ReadContainer());
            }
            else if (name == StringTable2.Lookup(-2076312452))
            {
                bookmark.GetChildren().Add(ReadTable());
            }
            else if (name == StringTable2.Lookup(-2076322431))
            {
                bookmark.TabStops(ChartFormatter2.Read(context));
            }
            else
            {
                ReaderBase.SkipElement(Reader());
            }
        }

        return bookmark;
    }

    private TableElement ReadTable()
    {
        TableElement table = new TableElement();
        table.SetName(Reader().GetAttribute(StringTable2.Lookup(-2076914704), string.Empty));
        // Rows keep document order, and any child other than a row or tail is skipped.
        table.SetRows(new System.Collections.Generic.List<TableItemElement>());

        while (Reader().ReadNextElement(StringTable2.Lookup(-2076312452)))
        {
            string name = Reader().GetLocalName();
            if (name == StringTable2.Lookup(-2076725877))
            {
                table.GetRows().Add(ReadTableItem());
                continue;
            }

            if (name == StringTable2.Lookup(-2076725827))
            {
                // A repeated tail replaces the earlier one.
                table.SetTail(ReadTableTail());
                continue;
            }

            ReaderBase.SkipElement(Reader());
        }

        return table;
    }

    private TableItemElement ReadTableItem()
    {
        TableItemElement item = new TableItemElement();
        item.SetName(Reader().GetAttribute(StringTable2.Lookup(-2076914704), string.Empty));
        ReadGridData(item.GetGrid());
        item.SetFlagSet14(FlagSetConverter.ParseFlagSet14(Reader().GetAttribute(StringTable2.Lookup(-2076311600), string.Empty)));
        // Of the three flag sets, only this one has a looked-up default. The other two default to
        // empty strings.
        item.SetFlagSet15(FlagSetConverter.ParseFlagSet15(Reader().GetAttribute(StringTable2.Lookup(-2076311603), StringTable2.Lookup(-2076936680))));
        item.SetFlagSet16(FlagSetConverter.ParseFlagSet16(Reader().GetAttribute(StringTable2.Lookup(-2076311774), string.Empty)));
        // The item's text comes from ReadAttribute with an empty-string default, read before the
        // child loop.
        item.SetText(Reader().ReadAttribute(string.Empty));
        item.SetChildren(new System.Collections.Generic.List<BaseNode>());

        while (Reader().ReadNextElement(StringTable2.Lookup(-2076725877)))
        {
            string name = Reader().GetLocalName();
            if (name == StringTable2.Lookup(-2076312501))
            {
                item.GetChildren().Add(ReadSessionState());
            }
            else if (name == StringTable2.Lookup(-2076760236))
            {
                item.GetChildren().Add(ReadTextRun());
            }
            else if (name == StringTable2.Lookup(-2076766412))
            {
                item.GetChildren().Add(ReadItemNode());
            }
            else if (name == StringTable2.Lookup(-2076312465))
            {
                item.GetChildren().Add(ReadShapeList());
            }
            else if (name == StringTable2.Lookup(-2076312417))
            {
                item.GetChildren().Add(ReadFieldElement());
            }
            else if (name == StringTable2.Lookup(-2076312439))
            {
                item.GetChildren().Add(ReadBookmark());
            }
            else if (name == StringTable2.Lookup(-2076312562))
            {
                item.GetChildren().Add(ReadContainer());
            }
            else if (name == StringTable2.Lookup(-2076312452))
            {
                item.GetChildren().Add(ReadTable());
            }
            else if (name == StringTable2.Lookup(-2076322431))
            {
                item.TabStops(ChartFormatter2.Read(context));
            }
            else
            {
                ReaderBase.SkipElement(Reader());
            }
        }

        return item;
    }

    private TableTailElement ReadTableTail()
    {
        TableTailElement tail = new TableTailElement();
        tail.SetName(Reader().GetAttribute(StringTable2.Lookup(-2076914704), string.Empty));
        // Created empty, so a tail with no recognised children still has a usable list.
        tail.SetChildren(new System.Collections.Generic.List<BaseNode>());

        while (Reader().ReadNextElement(StringTable2.Lookup(-2076725827)))
        {
            string name = Reader().GetLocalName();
            if (name == StringTable2.Lookup(-2076312501))
            {
                tail.GetChildren().Add(ReadSessionState());
            }
            else if (name == StringTable2.Lookup(-2076760236))
            {
                tail.GetChildren().Add(ReadTextRun());
            }
            else if (name == StringTable2.Lookup(-2076766412))
            {
                tail.GetChildren().Add(ReadItemNode());
            }
            else if (name == StringTable2.Lookup(-2076312465))
            {
                tail.GetChildren().Add(ReadShapeList());
            }
            else if (name == StringTable2.Lookup(-2076312417))
            {
                tail.GetChildren().Add(ReadFieldElement());
            }
            else if (name == StringTable2.Lookup(-2076312439))
            {
                tail.GetChildren().Add(ReadBookmark());
            }
            else if (name == StringTable2.Lookup(-2076312562))
            {
                tail.GetChildren().Add(ReadContainer());
            }
            else if (name == StringTable2.Lookup(-2076312452))
            {
                tail.GetChildren().Add(ReadTable());
            }
            else if (name == StringTable2.Lookup(-2076322431))
            {
                tail.TabStops(ChartFormatter2.Read(context));
            }
            else
            {
                ReaderBase.SkipElement(Reader());
            }
        }

        return tail;
    }

    /// <summary>
    /// Fetched from the context on every call instead of being cached, so each read uses whatever
    /// reader the context currently holds.
    /// </summary>
    private ReaderBase2 Reader()
    {
        return context.GetReader();
    }
}
