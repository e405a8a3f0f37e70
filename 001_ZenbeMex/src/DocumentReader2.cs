/*
 * Builds formatting objects from a tree of named elements: a ShapeFormat3 record, its child list
 * of paragraphs, run defaults, paragraph formats, list levels, field markers and bodies. Most
 * readers take the TokenReader3 from the DocumentLoader5 and walk the current element's attributes
 * with MoveToNextAttribute. They then walk its children with ReadToNextChild until the element
 * given as the end name closes, dispatching each child by comparing its name with StringTable
 * entries. Results go through setters into objects the caller passes in, or into new objects that
 * are returned. The methods share the reader position held by the loader and a static normalizer
 * created on first use.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed class DocumentReader2 : ParserBase2
{
    /// <summary>
    /// Shared normalizer for field attribute values; it starts null and GetNormalizer fills it on
    /// first use, so read it only through that method.
    /// </summary>
    private static IStringNormalizer normalizer;

    /// <summary>
    /// The private constructor keeps the class from being instantiated; every member is static.
    /// </summary>
    private DocumentReader2()
    {
    }

    /// <summary>
    /// Returns null without moving the reader when the current element is not the expected record
    /// element, so callers must check for null. Otherwise it builds a ShapeFormat3 from the
    /// record's children.
    /// </summary>
    internal static ShapeFormat3 ReadRecord(DocumentLoader5 loader)
    {
        TokenReader3 reader = loader.CurrentContext();
        LoadContext context = loader.GetLoadContext();
        // The same StringTable entry is used as the end name of the loop below, so the loop stops
        // when this record element closes.
        if (reader.CurrentName() != StringTable.Get(1247600369))
            return null;

        // The format is created only after the name check, so a mismatched element produces no
        // partial object.
        ShapeFormat3 format = new ShapeFormat3();
        while (reader.ReadToNextChild(StringTable.Get(1247600369)))
        {
            // The name is read once per child so every branch compares against the same value.
            string name = reader.CurrentName();
            if (name == StringTable.Get(1247595972))
                ReadChildList(loader, format.GetOutline(), StringTable.Get(1247595972));
            else if (name == StringTable.Get(1247595838))
                format.SetVisible(true);
            else if (name == StringTable.Get(1247604664))
                format.SetVisible(BooleanReader.Read(reader, context));
            else
                ParserBase2.SkipUnknownElement(reader);
        }
        // A record with no children yields a ShapeFormat3 with only its constructor defaults.
        return format;
    }

    /// <summary>
    /// Fills a container from the children of the current element until an element named end
    /// closes. The caller picks end; ReadRecord passes the same name it matched, so nested readers
    /// must stop at their own end names for this loop to resume in the right place.
    /// </summary>
    internal static void ReadChildList(DocumentLoader5 loader, ContainerNode2 container, string end)
    {
        // The reader is taken from the loader rather than a parameter, so it is the same object
        // the nested readers advance.
        TokenReader3 reader = loader.CurrentContext();
        while (reader.ReadToNextChild(end))
        {
            // Three child kinds are handled: a paragraph built by ReadStyleSet, paragraph
            // properties written into the container's style properties, and run properties written
            // into its chart defaults.
            string name = reader.CurrentName();
            if (name == StringTable.Get(1247024177))
                container.AddParagraph(ReadStyleSet(loader));
            else if (name == StringTable.Get(1247602785))
                ReadParagraphProperties(loader, container.GetStyleProperties());
            else if (name == StringTable.Get(1247602806))
                ReadRunProperties(loader, container.GetChartDefaults(), loader.GetLoadContext());
            else
                ParserBase2.SkipUnknownElement(reader);
        }
    }

    /// <summary>
    /// Reads the current element's attributes into defaults, then its children until the
    /// run-properties element closes. Setter overloads pick the target by argument type, so
    /// Set(bool) and Set(int) reach different values even though both are spelled Set.
    /// </summary>
    internal static void ReadRunProperties(DocumentLoader5 loader, ChartDefaults defaults, LoadContext context)
    {
        // Attributes are consumed first, while the reader is positioned on the element that owns
        // them; the child loop comes after.
        TokenReader3 reader = loader.CurrentContext();
        while (reader.MoveToNextAttribute())
        {
            // During this loop CurrentName returns attribute names, not the element name.
            string name = reader.CurrentName();
            if (name == StringTable.Get(1247596586))
                defaults.Set(DrawingEnumConverter.ParseShapeShadow(reader.GetValue()));
            else if (name == StringTable.Get(1247595783))
                defaults.Set(reader.GetBoolValue());
            else if (name == StringTable.Get(1247595767))
                defaults.Set(MathUtil.ToInt(reader.GetMeasure(context)));
            else if (name == StringTable.Get(1247595756))
                defaults.SetFourth(MathUtil.ToInt(reader.GetMeasure(context)));
            else if (name == StringTable.Get(1247595737))
                defaults.SetSecond(MathUtil.ToInt(reader.GetMeasure(context)));
            else if (name == StringTable.Get(1247595734))
                defaults.SetThird(MathUtil.ToInt(reader.GetMeasure(context)));
            else if (name == StringTable.Get(1247595704))
                defaults.SetThird(reader.GetBoolValue());
            else if (name == StringTable.Get(1247595684))
                defaults.SetFourth(reader.GetBoolValue());
            else if (name == StringTable.Get(1247597079))
                defaults.Set(new AngleValue(reader.GetLongValue()));
            else if (name == StringTable.Get(1247595822))
                defaults.SetFifth(reader.GetIntValue());
            else if (name == StringTable.Get(1247595801))
                defaults.Set(reader.GetBoolValue() ? OnOffValue.On : OnOffValue.Off);
            else if (name == StringTable.Get(1247595796))
                defaults.SetSixth(reader.GetIntValue());
            else if (name == StringTable.Get(1247595658))
                defaults.SetSecond(reader.GetBoolValue());
            else if (name == StringTable.Get(1247595640))
                defaults.SetSixth(reader.GetBoolValue());
            else if (name == StringTable.Get(1247595617))
                defaults.Set(DrawingEnumConverter.ParseShapeTextFlow(reader.GetValue()));
            else if (name == StringTable.Get(1247595690))
                defaults.SetSeventh(reader.GetBoolValue());
            else if (name == StringTable.Get(1247160026))
                defaults.Set(DrawingEnumConverter.ParseShapeTextOrientation(reader.GetValue()));
            else if (name == StringTable.Get(1247595606))
                defaults.Set(DrawingEnumConverter.ParseShapeFill(reader.GetValue()));
            else if (name == StringTable.Get(1247595715))
                defaults.Set(DrawingEnumConverter.ParseTextBoxWrapMode(reader.GetValue()));
            else
                ParserBase2.SkipUnknownAttribute(reader);
        }

        // The end name is fixed to one StringTable entry here instead of the captured element name
        // used elsewhere, so this loop ends only when that element closes.
        while (reader.ReadToNextChild(StringTable.Get(1247602806)))
        {
            string name = reader.CurrentName();
            // Each branch either builds a value and hands it to defaults, or delegates to another
            // reader that consumes the child's own content.
            if (name == StringTable.Get(1247595579))
            {
                // A marker child only records presence: a fresh FootnoteReference2 is set and no
                // attributes or children of that element are read here.
                defaults.Set(new FootnoteReference2());
            }
            else if (name == StringTable.Get(1247595547))
            {
                // Both parts of ScalingOptions come from attributes, with an empty string passed
                // as the default when an attribute is missing.
                ScalingOptions options = new ScalingOptions();
                // The primary value is parsed with an extra argument of 1d that the secondary
                // parse does not receive.
                options.SetPrimary(AngleConverter.Parse(reader.GetAttribute(StringTable.Get(1247593464), string.Empty), 1d, context));
                options.SetSecondary(AngleConverter.Parse(reader.GetAttribute(StringTable.Get(1247593448), string.Empty), context));
                defaults.Set(options);
            }
            else if (name == StringTable.Get(1247595563))
            {
                // As with the footnote case, only the presence of the element is recorded, as a
                // new DefaultHandler.
                defaults.Set(new DefaultHandler());
            }
            else if (name == StringTable.Get(1247595529))
            {
                // ReadFieldElement reads from this same reader, so it leaves the reader at the end
                // of the field element before this loop continues.
                ReadFieldElement(defaults, reader, context);
            }
            else if (name == StringTable.Get(1247602719))
            {
                // The styles and layout defaults are parsed by DocumentParser4 from the loader,
                // which uses the shared reader position.
                defaults.Set(DocumentParser4.ParseStylesDefault(loader, context));
            }
            else if (name == StringTable.Get(1247604675))
            {
                defaults.Set(DocumentParser4.ParseLayoutDefault(loader, context));
            }
            else if (name == StringTable.Get(1247603485))
            {
                // Extension children are built by ExtensionFactory from the loader and stored on
                // defaults.
                defaults.SetExtensions(ExtensionFactory.Create(loader));
            }
            else if (name == StringTable.Get(1247596607))
            {
                // This one name is sent to SkipIgnoredElement instead of SkipUnknownElement,
                // keeping it apart from names with no branch.
                ParserBase2.SkipIgnoredElement(reader);
            }
            else
            {
                ParserBase2.SkipUnknownElement(reader);
            }
        }
    }

    /// <summary>
    /// Reads one field element. A single attribute value is used twice: parsed into a
    /// FieldElement3's margin setting, and, after normalization, parsed again as nested content by
    /// a separate TokenReader3. The element's own children are then read from the outer reader.
    /// </summary>
    private static void ReadFieldElement(ChartDefaults defaults, TokenReader3 reader, LoadContext context)
    {
        // A missing attribute yields string.Empty, which parses to whatever ParseShapeMargin
        // returns for that input.
        string value = reader.GetAttribute(StringTable.Get(1247248637), string.Empty);
        FieldElement3 element = new FieldElement3();
        element.Set(DrawingEnumConverter.ParseShapeMargin(value));
        // The element is stored on defaults before the nested reads because those helpers reach it
        // through defaults.GetFieldElement() rather than receiving it directly.
        defaults.Set(element);

        // Normalization runs on the raw value; when the result has no text the nested parse is
        // skipped and only the margin setting is kept.
        string normalized = GetNormalizer().Normalize(value);
        if (StringHelper.HasText(normalized))
        {
            // The inner reader is built over the normalized string with a null dictionary and is
            // separate from the loader's reader, so this nested parse does not move the outer
            // position.
            TokenReader3 innerReader = new TokenReader3(normalized, (IDictionary<string, string>)null);
            // The raw value, not the normalized one, is passed as the end name, and isInline is
            // true for drawings found in this nested content.
            ReadFieldContent(value, true, defaults, innerReader, context);
        }

        // Children of the field element itself are read from the outer reader; drawings here are
        // added with isInline false, unlike drawings from the nested content.
        while (reader.ReadToNextChild(StringTable.Get(1247595529)))
        {
            if (reader.CurrentName() == StringTable.Get(1247248574))
                DrawingShapeReader.ReadDrawing(defaults.GetFieldElement().GetContent(), false, reader);
            else
                ParserBase2.SkipUnknownElement(reader);
        }
    }

    /// <summary>
    /// Walks children until end closes and routes them into the field element held by defaults.
    /// isInline is passed unchanged to every drawing reader call.
    /// </summary>
    private static void ReadFieldContent(string end, bool isInline, ChartDefaults defaults, TokenReader3 reader, LoadContext context)
    {
        while (reader.ReadToNextChild(end))
        {
            string name = reader.CurrentName();
            // Filter settings, single drawings and drawing lists each have a reader; one further
            // name is skipped as ignored.
            if (name == StringTable.Get(1247248588))
                ReadFilterSettings(defaults, reader, context);
            else if (name == StringTable.Get(1247248574))
                DrawingShapeReader.ReadDrawing(defaults.GetFieldElement().GetContent(), isInline, reader);
            else if (name == StringTable.Get(1247248554))
                ReadDrawingList(isInline, defaults, reader);
            else if (name == StringTable.Get(1247248550))
                ParserBase2.SkipIgnoredElement(reader);
            else
                ParserBase2.SkipUnknownElement(reader);
        }
    }

    /// <summary>
    /// Reads filter-settings children; each matching child is parsed by ManifestParser and set on
    /// the field element, so with several children the last Set call is made last.
    /// </summary>
    private static void ReadFilterSettings(ChartDefaults defaults, TokenReader3 reader, LoadContext context)
    {
        while (reader.ReadToNextChild(StringTable.Get(1247248588)))
        {
            if (reader.CurrentName() == StringTable.Get(1247105220))
            {
                FilterSettings settings = ManifestParser.Parse(reader, context);
                defaults.GetFieldElement().Set(settings);
            }
            else
            {
                ParserBase2.SkipUnknownElement(reader);
            }
        }
    }

    /// <summary>
    /// Reads a drawing list. Each matching child is passed to the DrawingShapeReader.ReadDrawing
    /// overload whose leading argument is false, and all of them target the same field element
    /// content.
    /// </summary>
    private static void ReadDrawingList(bool isInline, ChartDefaults defaults, TokenReader3 reader)
    {
        while (reader.ReadToNextChild(StringTable.Get(1247248554)))
        {
            if (reader.CurrentName() == StringTable.Get(1247248460))
                DrawingShapeReader.ReadDrawing(false, defaults.GetFieldElement().GetContent(), isInline, reader);
            else
                ParserBase2.SkipUnknownElement(reader);
        }
    }

    /// <summary>
    /// Routes up to ten named children into the ten entry slots of properties, one name per slot.
    /// Unmatched children go to reader.Skip() directly rather than to the ParserBase2 skip helpers
    /// used elsewhere in this class.
    /// </summary>
    internal static void ReadParagraphProperties(DocumentLoader5 loader, StyleProperties properties)
    {
        TokenReader3 reader = loader.CurrentContext();
        while (reader.ReadToNextChild(StringTable.Get(1247602785)))
        {
            string name = reader.CurrentName();
            // Each entry is a ParagraphFormat4 filled in place by ReadParagraphFormat, so a
            // repeated name writes into the same entry again.
            if (name == StringTable.Get(1247593427))
                ReadParagraphFormat(properties.GetEntry0(), loader);
            else if (name == StringTable.Get(1247593422))
                ReadParagraphFormat(properties.GetEntry1(), loader);
            else if (name == StringTable.Get(1247593400))
                ReadParagraphFormat(properties.GetEntry2(), loader);
            else if (name == StringTable.Get(1247593386))
                ReadParagraphFormat(properties.GetEntry3(), loader);
            else if (name == StringTable.Get(1247593380))
                ReadParagraphFormat(properties.GetEntry4(), loader);
            else if (name == StringTable.Get(1247593366))
                ReadParagraphFormat(properties.GetEntry5(), loader);
            else if (name == StringTable.Get(1247593344))
                ReadParagraphFormat(properties.GetEntry6(), loader);
            else if (name == StringTable.Get(1247593330))
                ReadParagraphFormat(properties.GetEntry7(), loader);
            else if (name == StringTable.Get(1247593324))
                ReadParagraphFormat(properties.GetEntry8(), loader);
            else if (name == StringTable.Get(1247593310))
                ReadParagraphFormat(properties.GetEntry9(), loader);
            else
                reader.Skip();
        }
    }

    /// <summary>
    /// Creates an empty Paragraph3 and fills it from the current element; the reader must already
    /// be on the paragraph element, whose name ReadStyleEntries uses as its end name.
    /// </summary>
    internal static Paragraph3 ReadStyleSet(DocumentLoader5 loader)
    {
        Paragraph3 paragraph = new Paragraph3();
        ReadStyleEntries(paragraph, loader);
        return paragraph;
    }

    /// <summary>
    /// Fills paragraph from its children. Four element names become child nodes through
    /// ReadStyleElement, and two more write into paragraph and run properties that
    /// EnsureParagraphProps and EnsureRunProps supply.
    /// </summary>
    internal static void ReadStyleEntries(Paragraph3 paragraph, DocumentLoader5 loader)
    {
        TokenReader3 reader = loader.CurrentContext();
        while (reader.ReadToNextChild(StringTable.Get(1247024177)))
        {
            string name = reader.CurrentName();
            // The four names tested here are exactly the four ReadStyleElement dispatches on, so
            // from this loop it never reaches its skip-and-return-null branch.
            if (name == StringTable.Get(1247258081) || name == StringTable.Get(1247593288) ||
                name == StringTable.Get(1247024161) || name == StringTable.Get(1247024201))
                paragraph.AddChild(ReadStyleElement(loader));
            else if (name == StringTable.Get(1247593286))
                ReadParagraphFormat(paragraph.EnsureParagraphProps(), loader);
            else if (name == StringTable.Get(1247593276))
                ReadInlineContent(paragraph.EnsureRunProps(), loader);
            else
                ParserBase2.SkipUnknownElement(reader);
        }
    }

    /// <summary>
    /// Builds one child node chosen by the current element name. For any other name it skips the
    /// element and returns null, so direct callers must handle null.
    /// </summary>
    internal static ChildNode2 ReadStyleElement(DocumentLoader5 loader)
    {
        string name = loader.CurrentContext().CurrentName();
        if (name == StringTable.Get(1247258081))
            return ReadBody(loader);
        if (name == StringTable.Get(1247593288))
            return ReadFieldMarker(loader);
        if (name == StringTable.Get(1247024161))
            return ReadListLevel(loader);
        if (name == StringTable.Get(1247024201))
            return ChildNodeReader.Read((DocumentBuilder3)loader);

        ParserBase2.SkipUnknownElement(loader.CurrentContext());
        return null;
    }

    /// <summary>
    /// Reads a list level; text children are appended in document order and one child name fills
    /// the level's run properties.
    /// </summary>
    private static ListLevel5 ReadListLevel(DocumentLoader5 loader)
    {
        TokenReader3 reader = loader.CurrentContext();
        ListLevel5 level = new ListLevel5();
        while (reader.ReadToNextChild(StringTable.Get(1247024161)))
        {
            string name = reader.CurrentName();
            // Concatenation handles a null starting text, since C# treats a null string as empty
            // in +. Example: text children "ab" then "c" give "abc".
            if (name == StringTable.Get(1247024145))
                level.SetText(level.GetText() + reader.ReadText());
            else if (name == StringTable.Get(1247595861))
                ReadInlineContent(level.GetRunProperties(), loader);
            else
                ParserBase2.SkipUnknownElement(reader);
        }
        return level;
    }

    /// <summary>
    /// Reads run-level formatting for the current element into properties: first its attributes,
    /// then its children until an element with the same name closes. The same reader is reused by
    /// ReadParagraphFormat, ReadListLevel, ReadFieldMarker and ReadBody, so the end name cannot be
    /// fixed.
    /// </summary>
    internal static void ReadInlineContent(BorderSet6 properties, DocumentLoader5 loader)
    {
        TokenReader3 reader = loader.CurrentContext();
        // The element name is captured before the attribute loop because CurrentName returns
        // attribute names during that loop; read later, it would give the last attribute's name as
        // the end name.
        string elementName = reader.CurrentName();
        LoadContext context = loader.GetLoadContext();
        while (reader.MoveToNextAttribute())
        {
            string name = reader.CurrentName();
            // The three one-letter attribute names are literal strings, not StringTable entries.
            if (name == "b")
                properties.Set(reader.GetBoolValue());
            else if (name == "i")
                properties.SetFourth(reader.GetBoolValue());
            else if (name == "u")
                properties.Set(DrawingEnumConverter.ParseUnderline(reader.GetValue()));
            else if (name == StringTable.Get(1247593251))
                properties.Set((ColorValue3)CodeFallback.Parse(reader.GetValue()));
            else if (name == StringTable.Get(1247593245))
                properties.SetNinth(reader.GetBoolValue());
            else if (name == StringTable.Get(1246913992))
                properties.Set(AngleConverter.Parse(reader.GetValue(), context));
            else if (name == StringTable.Get(1247593231))
                properties.SetEighth(reader.GetBoolValue());
            else if (name == StringTable.Get(1247593208))
                properties.SetThird(reader.GetBoolValue());
            else if (name == StringTable.Get(1247593193))
                properties.Set(reader.GetValue());
            else if (name == StringTable.Get(1247596434))
                properties.Set(DrawingEnumConverter.ParseShapeReflection(reader.GetValue()));
            else if (name == StringTable.Get(1247593191))
                properties.SetSecond(reader.GetBoolValue());
            else if (name == StringTable.Get(1247593181))
                properties.SetFirst(new SizeValue(reader.GetLength(context)));
            else if (name == StringTable.Get(1247593163))
                properties.SetFirst(reader.GetBoolValue());
            else if (name == StringTable.Get(1247593159))
                properties.Set(reader.GetDoubleValue());
            else if (name == StringTable.Get(1247593139))
                properties.Set(new SizeValue(reader.GetIntValue()));
            else if (name == StringTable.Get(1247602404))
                properties.SetFirst((ColorValue3)CodeFallback.Parse(reader.GetValue()));
            else if (name == StringTable.Get(1247593128))
                properties.SetTenth(reader.GetBoolValue());
            else if (name == StringTable.Get(1247593119))
                properties.Set(DrawingEnumConverter.ParseShapeSoftEdge(reader.GetValue()));
            else if (name == StringTable.Get(1246911457))
                properties.SetSecond(new SizeValue(reader.GetIntValue()));
            else
                ParserBase2.SkipUnknownAttribute(reader);
        }

        while (reader.ReadToNextChild(elementName))
        {
            string name = reader.CurrentName();
            // Six element names share one branch and are built by ChildFactory.CreateFill, which
            // reads from the loader's reader.
            if (name == StringTable.Get(1247602770) || name == StringTable.Get(1247602755) ||
                name == StringTable.Get(1247602748) || name == StringTable.Get(1247602733) ||
                name == StringTable.Get(1247602697) || name == StringTable.Get(1247602692))
            {
                properties.Set(ChildFactory.CreateFill(loader));
            }
            else if (name == StringTable.Get(1247604692))
            {
                properties.Set(LineFormatReader.Read(loader));
            }
            else if (name == StringTable.Get(1247593092))
            {
                // This element is a container: every child inside it is parsed by
                // ShapeNodeReader.ParseNode and passed to the same setter, so with several nodes
                // the last Set call is made last.
                while (reader.ReadToNextChild(StringTable.Get(1247593092)))
                    properties.Set(ShapeNodeReader.ParseNode(reader, context));
            }
            else if (name == StringTable.Get(1247037492))
            {
                // Four element names use ReadRangeMarkers, which reads attributes only; they
                // differ only in which setter receives the result.
                properties.SetFourth(ReadRangeMarkers(reader));
            }
            else if (name == StringTable.Get(1247593076))
            {
                properties.SetFirst(ReadRangeMarkers(reader));
            }
            else if (name == StringTable.Get(1247593059))
            {
                properties.SetSecond(ReadRangeMarkers(reader));
            }
            else if (name == StringTable.Get(1247593049))
            {
                properties.Set(ReadRangeMarkers(reader));
            }
            else if (name == StringTable.Get(1247604724))
            {
                // Both list branches call ListReader.Read with false as the second argument; only
                // the third argument differs, false here and true in the next branch.
                properties.Set(ListReader.Read(loader, false, false));
            }
            else if (name == StringTable.Get(1247604708))
            {
                properties.Set(ListReader.Read(loader, false, true));
            }
            else if (name == StringTable.Get(1247598155))
            {
                properties.Set(DistanceReader.Read(loader));
            }
            else if (name == StringTable.Get(1247593021))
            {
                properties.SetFirst(DistanceReader.Read(loader));
            }
            else if (name == StringTable.Get(1247593045))
            {
                // ReadFill can return null when the wrapper holds no fill child, and that null is
                // passed to SetFirst.
                properties.SetFirst(ReadFill(loader));
            }
            else if (name == StringTable.Get(1247593098))
            {
                // Three names are presence flags: the element only switches a value to true, and
                // its content is not read here.
                properties.SetFifth(true);
            }
            else if (name == StringTable.Get(1247596531))
            {
                properties.SetFirst(LineFormatReader.Read(loader));
            }
            else if (name == StringTable.Get(1247593025))
            {
                properties.SetSixth(true);
            }
            else if (name == StringTable.Get(1247079184))
            {
                properties.SetSeventh(true);
            }
            else if (name == StringTable.Get(1247603485))
            {
                properties.SetExtensions(ExtensionFactory.Create(loader));
            }
            else
            {
                ParserBase2.SkipUnknownElement(reader);
            }
        }
    }

    /// <summary>
    /// Returns the fill built from the last matching child of the wrapper element, or null when
    /// none matches; children are walked until the wrapper closes.
    /// </summary>
    private static FillFormat2 ReadFill(DocumentLoader5 loader)
    {
        FillFormat2 fill = null;
        TokenReader3 reader = loader.CurrentContext();
        while (reader.ReadToNextChild(StringTable.Get(1247593045)))
        {
            string name = reader.CurrentName();
            if (name == StringTable.Get(1247602770) || name == StringTable.Get(1247602755) ||
                name == StringTable.Get(1247602733) || name == StringTable.Get(1247602748) ||
                name == StringTable.Get(1247602697) || name == StringTable.Get(1247602692))
                fill = ChildFactory.CreateFill(loader);
            else
                ParserBase2.SkipUnknownElement(reader);
        }
        return fill;
    }

    /// <summary>
    /// Reads start and end from attributes only and leaves the reader's child position alone. Each
    /// bound has an int and a string form; if both forms of a bound are present, the later
    /// attribute's setter is called last.
    /// </summary>
    private static RangeMarkers ReadRangeMarkers(TokenReader3 reader)
    {
        RangeMarkers markers = new RangeMarkers();
        while (reader.MoveToNextAttribute())
        {
            string name = reader.CurrentName();
            if (name == StringTable.Get(1247592992))
                markers.SetStart(reader.GetIntValue());
            else if (name == StringTable.Get(1247592978))
                markers.SetStart(reader.GetValue());
            else if (name == StringTable.Get(1247592973))
                markers.SetEnd(reader.GetIntValue());
            else if (name == StringTable.Get(1247592947))
                markers.SetEnd(reader.GetValue());
            else
                ParserBase2.SkipUnknownAttribute(reader);
        }
        return markers;
    }

    /// <summary>
    /// Reads a field marker: identifier and title come from attributes, defaulting to Guid.Empty
    /// and string.Empty, then children supply run properties, metadata and name text.
    /// </summary>
    private static FieldMarker ReadFieldMarker(DocumentLoader5 loader)
    {
        TokenReader3 reader = loader.CurrentContext();
        FieldMarker marker = new FieldMarker();
        // Attributes are read before the child loop, while the reader is still on the marker
        // element.
        marker.SetIdentifier(reader.GetAttribute(StringTable.Get(1247139446), Guid.Empty));
        marker.SetTitle(reader.GetAttribute(StringTable.Get(1247136171), string.Empty));
        while (reader.ReadToNextChild(StringTable.Get(1247593288)))
        {
            string name = reader.CurrentName();
            if (name == StringTable.Get(1247595861))
                ReadInlineContent(marker.GetRunProperties(), loader);
            else if (name == StringTable.Get(1247593286))
                ReadParagraphFormat(marker.GetMetadata(), loader);
            else if (name == StringTable.Get(1247024145))
                marker.SetName(marker.GetName() + reader.ReadText());
            else
                ParserBase2.SkipUnknownElement(reader);
        }
        return marker;
    }

    /// <summary>
    /// Fills format in place from the current element's attributes and then its children. Like
    /// ReadInlineContent, it captures the element name first so the child loop stops at the
    /// matching close; the child loop ends in a call to SkipUnknownAttribute rather than
    /// SkipUnknownElement.
    /// </summary>
    private static void ReadParagraphFormat(ParagraphFormat4 format, DocumentLoader5 loader)
    {
        TokenReader3 reader = loader.CurrentContext();
        string elementName = reader.CurrentName();
        LoadContext context = loader.GetLoadContext();
        while (reader.MoveToNextAttribute())
        {
            string name = reader.CurrentName();
            if (name == StringTable.Get(1247250627))
                format.SetAlignment(DrawingEnumConverter.ParseParagraphAlignment(reader.GetValue()));
            else if (name == StringTable.Get(1247592940))
                format.SetSpaceBefore(reader.GetIntValue());
            else if (name == StringTable.Get(1247592921))
                format.SetSpaceAfter(reader.GetIntValue());
            else if (name == StringTable.Get(1247592918))
                format.SetLeftIndent(MathUtil.ToInt(reader.GetMeasure(context)));
            else if (name == StringTable.Get(1247592903))
                format.SetDefaults(DrawingEnumConverter.ParseShapeGlow(reader.GetValue()));
            else if (name == StringTable.Get(1247158366))
                format.SetOutlineLevel(reader.GetIntValue());
            else if (name == StringTable.Get(1247079184))
                format.SetPageBreakBefore(reader.GetBoolValue());
            else if (name == StringTable.Get(1247592880))
                format.SetKeepTogether(reader.GetBoolValue());
            else if (name == StringTable.Get(1247592866))
                format.SetWidowControl(reader.GetBoolValue());
            else if (name == StringTable.Get(1246924983))
                format.SetRightIndent(reader.GetIntValue());
            else if (name == StringTable.Get(1247592855))
                format.SetKeepWithNext(reader.GetBoolValue());
            else
                ParserBase2.SkipUnknownAttribute(reader);
        }

        while (reader.ReadToNextChild(elementName))
        {
            string name = reader.CurrentName();
            if (name == StringTable.Get(1247598615))
            {
                // The locked flag is set before the borders are read, and the borders are filled
                // in place through ReadInlineContent with the same loader.
                format.SetLocked(true);
                ReadInlineContent(format.GetBorders(), loader);
            }
            else if (name == StringTable.Get(1247592734))
            {
                format.SetTopBorder(ReadIndent(reader, context));
            }
            else if (name == StringTable.Get(1247592838))
            {
                format.SetBottomBorder(ReadIndent(reader, context));
            }
            else if (name == StringTable.Get(1247592817))
            {
                format.SetLeftBorder(ReadIndent(reader, context));
            }
            else if (name == StringTable.Get(1247592710))
            {
                // Four child kinds feed SetListInfo, so when several appear the last Set call is
                // made last.
                format.SetListInfo(ReadCurveInfo(reader));
            }
            else if (name == StringTable.Get(1247592812))
            {
                format.SetListInfo(ReadBulletInfo(loader));
            }
            else if (name == StringTable.Get(1247592799))
            {
                format.SetListInfo(ReadTextInfo(reader));
            }
            else if (name == StringTable.Get(1247592778))
            {
                // This name yields an empty TypedValue with nothing read from the element.
                format.SetListInfo(new TypedValue());
            }
            else if (name == StringTable.Get(1247592714) || name == StringTable.Get(1247592694))
            {
                format.SetOutlineInfo(ReadOutlineInfo(reader, context));
            }
            else if (name == StringTable.Get(1247592773) || name == StringTable.Get(1247592652))
            {
                format.SetFrameInfo(ReadFrameInfo(reader));
            }
            else if (name == StringTable.Get(1247592752) || name == StringTable.Get(1247592672) ||
                     name == StringTable.Get(1247592658))
            {
                // Three names share ReadSpacing, which chooses its unit from the current name.
                format.SetShadingInfo(ReadSpacing(reader, context));
            }
            else if (name == StringTable.Get(1247592739))
            {
                format.SetTabStops(ReadTabStops(reader, context));
            }
            else if (name == StringTable.Get(1247603485))
            {
                format.SetExtensions(ExtensionFactory.Create(loader));
            }
            else
            {
                ParserBase2.SkipUnknownAttribute(reader);
            }
        }
    }

    /// <summary>
    /// Collects tab stops from matching children until the tab-stops element closes; other children
    /// go to SkipUnknownAttribute.
    /// </summary>
    private static TabStopCollection ReadTabStops(TokenReader3 reader, LoadContext context)
    {
        TabStopCollection tabStops = new TabStopCollection();
        while (reader.ReadToNextChild(StringTable.Get(1247592739)))
        {
            if (reader.CurrentName() == StringTable.Get(1247592637))
            {
                // Defaults apply when attributes are missing: alignment Center, position 0.
                // Example: a tab with only a position of 720 gives TabStop(720, Center, None).
                TabAlignment alignment = TabAlignment.Center;
                int position = 0;
                while (reader.MoveToNextAttribute())
                {
                    string name = reader.CurrentName();
                    if (name == StringTable.Get(1247250627))
                        alignment = EnumStringMapper.ParseTabAlignment(reader.GetValue(), context);
                    else if (name == StringTable.Get(1247158299))
                        position = MathUtil.ToInt(reader.GetMeasure(context));
                    else
                        ParserBase2.SkipUnknownAttribute(reader);
                }
                // The leader is always TabLeader.None; no attribute here sets it.
                tabStops.Add(new TabStop(position, alignment, TabLeader.None));
            }
            else
            {
                ParserBase2.SkipUnknownAttribute(reader);
            }
        }
        return tabStops;
    }

    /// <summary>
    /// Reads attributes only. The numeric attribute defaults to 1 when missing, and a missing kind
    /// attribute passes string.Empty to ParseShapeCurve.
    /// </summary>
    private static TypedValue ReadCurveInfo(TokenReader3 reader)
    {
        TypedValue value = new TypedValue();
        value.Set(reader.GetAttribute(StringTable.Get(1247592619), 1));
        value.Set(DrawingEnumConverter.ParseShapeCurve(reader.GetAttribute(StringTable.Get(1247136171), string.Empty)));
        return value;
    }

    /// <summary>
    /// Walks bullet children and keeps a value from each matching one via ChildFactory.CreateValue;
    /// with several, the last Set call is made last.
    /// </summary>
    private static TypedValue ReadBulletInfo(DocumentLoader5 loader)
    {
        TypedValue value = new TypedValue();
        while (loader.CurrentContext().ReadToNextChild(StringTable.Get(1247592812)))
        {
            if (loader.CurrentContext().CurrentName() == StringTable.Get(1247597006))
                value.Set(ChildFactory.CreateValue(loader));
            else
                ParserBase2.SkipUnknownAttribute(loader.CurrentContext());
        }
        return value;
    }

    /// <summary>
    /// Stores one attribute string, string.Empty when absent, in a new TypedValue.
    /// </summary>
    private static TypedValue ReadTextInfo(TokenReader3 reader)
    {
        TypedValue value = new TypedValue();
        value.Set(reader.GetAttribute(StringTable.Get(1247194456), string.Empty));
        return value;
    }

    /// <summary>
    /// Only one of the two names routed here reads a node; for the other the OutlineInfo is
    /// returned empty and the element's content is left to the caller's loop.
    /// </summary>
    private static OutlineInfo ReadOutlineInfo(TokenReader3 reader, LoadContext context)
    {
        OutlineInfo info = new OutlineInfo();
        if (reader.CurrentName() == StringTable.Get(1247592714))
            info.SetNode(ShapeNodeReader.ReadNode(reader, context));
        return info;
    }

    /// <summary>
    /// Same pattern: only one name gets range markers, the other returns an empty FrameInfo.
    /// </summary>
    private static FrameInfo ReadFrameInfo(TokenReader3 reader)
    {
        FrameInfo info = new FrameInfo();
        if (reader.CurrentName() == StringTable.Get(1247592773))
            info.SetMarkers(ReadRangeMarkers(reader));
        return info;
    }

    /// <summary>
    /// Builds a measure from the current element's value, with its unit chosen by name. Example:
    /// for the second name with value "2" the result is MeasureValue(2, Absolute) read directly,
    /// while the first name yields MeasureValue(0, None).
    /// </summary>
    private static MeasureValue ReadSpacing(TokenReader3 reader, LoadContext context)
    {
        double value = 0d;
        MeasureUnit unit = MeasureUnit.None;
        string name = reader.CurrentName();
        if (name == StringTable.Get(1247592672))
        {
            // The string is parsed by AngleConverter with 1d and the load context, then reduced to
            // a double and tagged Relative; an absent value is parsed as string.Empty.
            value = AngleConverter.ToValue(AngleConverter.Parse(reader.GetValueOr(string.Empty), 1d, context));
            unit = MeasureUnit.Relative;
        }
        else if (name == StringTable.Get(1247592658))
        {
            // Absent value defaults to 1d.
            value = reader.GetValueOr(1d);
            unit = MeasureUnit.Absolute;
        }
        return new MeasureValue(value, unit);
    }

    /// <summary>
    /// Returns the indent from the last matching child, or null when none matches. The element name
    /// is captured first so the loop ends where this element closes.
    /// </summary>
    private static BorderLine ReadIndent(TokenReader3 reader, LoadContext context)
    {
        BorderLine indent = null;
        string elementName = reader.CurrentName();
        while (reader.ReadToNextChild(elementName))
        {
            string name = reader.CurrentName();
            if (name == StringTable.Get(1247592613))
                indent = new FirstLineIndent(AngleConverter.Parse(reader.GetValueOr(string.Empty), 1d, context));
            else if (name == StringTable.Get(1247592592))
                indent = new HangingIndent(new SizeValue(reader.GetValueOr(-1)));
            else
                ParserBase2.SkipUnknownElement(reader);
        }
        return indent;
    }

    /// <summary>
    /// Builds a body whose only handled child fills its run properties; the reader is taken from
    /// the loader on each call instead of being cached.
    /// </summary>
    private static DocumentBody ReadBody(DocumentLoader5 loader)
    {
        DocumentBody body = new DocumentBody();
        while (loader.CurrentContext().ReadToNextChild(StringTable.Get(1247258081)))
        {
            if (loader.CurrentContext().CurrentName() == StringTable.Get(1247595861))
                ReadInlineContent(body.GetRunProperties(), loader);
            else
                ParserBase2.SkipUnknownElement(loader.CurrentContext());
        }
        return body;
    }

    /// <summary>
    /// Creates a DefaultResolver on the first call and returns that same instance on later calls.
    /// </summary>
    private static IStringNormalizer GetNormalizer()
    {
        if (normalizer == null)
            normalizer = new DefaultResolver();
        return normalizer;
    }
}
