/// <summary>
/// Builds a FormatDefinition from the loader's current element, returning null unless the element
/// has the expected root name. Attributes are read first, then the children. A marker child,
/// extension children and any child whose name is a key of m_methodsMap are read; the last kind
/// becomes a FormatEntry stored under the ForceFlag that the map gives for its name. Entries read
/// tags, levels, a value, a bevel, fill, borders, chart defaults and extensions. Levels and bevels
/// gather color sources through ShapeNodeReader. Unknown attributes and elements are skipped.
/// </summary>
internal sealed class DocumentReader : ParserBase2
{
    /// <summary>
    /// Maps each recognized entry element name to an integer that ReadElements casts to ForceFlag
    /// to pick the entry's slot; the static constructor fills it once.
    /// </summary>
    private static readonly StringIntDictionary m_methodsMap;

    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // Static constructors & destructors
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    #region Static constructors & destructors

    private DocumentReader()
    {
    }

    /// <summary>
    /// Registers 30 names with the values 0 through 29 in source order; only these names make
    /// ReadElements build a FormatEntry.
    /// </summary>
    static DocumentReader()
    {
        m_methodsMap = new StringIntDictionary();

        m_methodsMap.Add(StringTable.Get(1247599166), 0);
        m_methodsMap.Add(StringTable.Get(1247599150), 1);
        m_methodsMap.Add(StringTable.Get(1247599123), 2);
        m_methodsMap.Add(StringTable.Get(1247601377), 3);
        m_methodsMap.Add(StringTable.Get(1247599107), 4);
        m_methodsMap.Add(StringTable.Get(1247599092), 5);
        m_methodsMap.Add(StringTable.Get(1247599076), 6);
        m_methodsMap.Add(StringTable.Get(1247599050), 7);
        m_methodsMap.Add(StringTable.Get(1247599038), 8);
        m_methodsMap.Add(StringTable.Get(1247599008), 9);
        m_methodsMap.Add(StringTable.Get(1247598991), 10);
        m_methodsMap.Add(StringTable.Get(1247598975), 11);
        m_methodsMap.Add(StringTable.Get(1247598953), 12);
        m_methodsMap.Add(StringTable.Get(1247598938), 13);
        m_methodsMap.Add(StringTable.Get(1247602137), 14);
        m_methodsMap.Add(StringTable.Get(1247598923), 15);
        m_methodsMap.Add(StringTable.Get(1247598911), 16);
        m_methodsMap.Add(StringTable.Get(1247598883), 17);
        m_methodsMap.Add(StringTable.Get(1247598876), 18);
        m_methodsMap.Add(StringTable.Get(1247604593), 19);
        m_methodsMap.Add(StringTable.Get(1247602186), 20);
        m_methodsMap.Add(StringTable.Get(1247598851), 21);
        m_methodsMap.Add(StringTable.Get(1247598834), 22);
        m_methodsMap.Add(StringTable.Get(1247598817), 23);
        m_methodsMap.Add(StringTable.Get(1247037779), 24);
        m_methodsMap.Add(StringTable.Get(1247600799), 25);
        m_methodsMap.Add(StringTable.Get(1247598800), 26);
        m_methodsMap.Add(StringTable.Get(1247598779), 27);
        m_methodsMap.Add(StringTable.Get(1247598775), 28);
        m_methodsMap.Add(StringTable.Get(1247598759), 29);
    }
    #endregion

    /// <summary>
    /// Attributes must be read before children, because ReadAttributes returns the reader to the
    /// element that ReadElements then iterates.
    /// </summary>
    internal static FormatDefinition ReadDocument(DocumentLoader5 _loader)
    {
        if (_loader.CurrentContext().LocalName() != StringTable.Get(1247598748))
            return null;

        FormatDefinition definition = new FormatDefinition();
        ReadAttributes(_loader.CurrentContext(), definition);
        ReadElements(_loader, definition);
        return definition;
    }

    private static void ReadAttributes(TokenReader3 _reader, FormatDefinition _definition)
    {
        while (_reader.MoveToNextAttribute())
        {
            if (_reader.LocalName() == StringTable.Get(1247139446))
                _definition.SetId(_reader.Value());
            else
                ParserBase2.SkipAttribute(_reader);
        }

        // Moves back from the last attribute to the element itself, so the following child reads
        // start from the element.
        _reader.MoveToElement();
    }

    private static void ReadElements(DocumentLoader5 _loader, FormatDefinition _definition)
    {
        TokenReader3 reader = _loader.CurrentContext();
        // ReadChild gets the enclosing element's name, and the loop ends when it returns false;
        // every child loop below is bounded the same way.
        while (reader.ReadChild(StringTable.Get(1247598748)))
        {
            string name = reader.LocalName();
            if (name == StringTable.Get(1247598723))
            {
                _definition.SetMarker(ReadMarker(reader));
            }
            else if (name == StringTable.Get(1247603485))
            {
                _definition.AddExtension(ExtensionFactory.Create(_loader));
            }
            else if (m_methodsMap.ContainsKey(reader.LocalName()))
            {
                // The name is looked up twice, once to test it and once for its value; a name
                // registered with 5 stores its entry under (ForceFlag)5.
                _definition[(ForceFlag)m_methodsMap[reader.LocalName()]] = ReadEntry(_loader);
            }
            else
            {
                ParserBase2.SkipElement(reader);
            }
        }
    }

    private static FormatEntry ReadEntry(DocumentLoader5 _loader)
    {
        TokenReader3 reader = _loader.CurrentContext();
        FormatEntry entry = new FormatEntry();
        // Captured before the attribute walk, because on an attribute LocalName reports that
        // attribute's name, as the comparison below relies on; the saved name bounds the child
        // loop.
        string elementName = reader.LocalName();

        while (reader.MoveToNextAttribute())
        {
            if (reader.LocalName() == StringTable.Get(1247598703))
                entry.SetTags(reader.Value().Split(new char[] { ' ' }));
            else
                ParserBase2.SkipAttribute(reader);
        }

        reader.MoveToElement();

        while (reader.ReadChild(elementName))
        {
            string name = reader.LocalName();
            if (name == StringTable.Get(1247598692))
            {
                entry.SetFirstLevel(ReadLevel(_loader));
            }
            else if (name == StringTable.Get(1247598672))
            {
                // A value that parses to NaN is ignored.
                double value = FormatHelper.ParseDoubleFlexible(reader.ReadString());
                if (!double.IsNaN(value))
                    entry.SetValue(value);
            }
            else if (name == StringTable.Get(1247598651))
            {
                entry.SetSecondLevel(ReadLevel(_loader));
            }
            else if (name == StringTable.Get(1247598631))
            {
                entry.SetThirdLevel(ReadLevel(_loader));
            }
            else if (name == StringTable.Get(1247598645))
            {
                entry.SetBevel(ReadBevel(_loader));
            }
            else if (name == StringTable.Get(1247603440))
            {
                // The fill is attached first and then filled in place through its getter; the
                // borders and chart branches use the same attach-then-fill order.
                entry.SetFill(new FillEntry());
                NodeAppender.ReadFill(_loader, (IDocumentStyles)entry.GetFill());
            }
            else if (name == StringTable.Get(1247598615))
            {
                entry.SetBorders(new BorderSet6());
                DocumentReader2.ReadInlineContent(entry.GetBorders(), _loader);
            }
            else if (name == StringTable.Get(1247602806))
            {
                entry.SetChart(new ChartDefaults());
                DocumentReader2.ReadRunProperties(_loader, entry.GetChart(), _loader.GetDocumentContext());
            }
            else if (name == StringTable.Get(1247603485))
            {
                entry.AddExtension(ExtensionFactory.Create(_loader));
            }
            else
            {
                ParserBase2.SkipElement(reader);
            }
        }

        return entry;
    }

    private static LevelEntry ReadLevel(DocumentLoader5 _loader)
    {
        TokenReader3 reader = _loader.CurrentContext();
        LevelEntry level = new LevelEntry();
        level.SetIndex(reader.GetAttribute(StringTable.Get(1247604588), 0));
        level.SetTags(ReadTags(reader));
        ReadColorSources(_loader, level);
        return level;
    }

    private static string[] ReadTags(TokenReader3 _reader)
    {
        // An absent or empty attribute gives null, whereas in ReadEntry an empty attribute still
        // yields an array holding one empty string.
        string tags = _reader.GetAttribute(StringTable.Get(1247598703), string.Empty);
        if (!StringHelper.HasChars(tags))
            return null;

        return tags.Split(new char[] { ' ' });
    }

    private static void ReadColorSources(DocumentLoader5 _loader, ListLevelBase _level)
    {
        TokenReader3 reader = _loader.CurrentContext();
        string elementName = reader.LocalName();
        // Each child of the level or bevel becomes one color source: the group element goes
        // through ReadGroup and any other element through ShapeNodeReader.
        while (reader.ReadChild(elementName))
        {
            if (reader.LocalName() == StringTable.Get(1247598594))
            {
                _level.AddSource(ReadGroup(_loader));
            }
            else
            {
                ColorSource source = ShapeNodeReader.ParseNode(reader, _loader.GetDocumentContext());
                // A child for which ShapeNodeReader returns null adds no source.
                if (source != null)
                    _level.AddSource(source);
            }
        }
    }

    private static ColorSourceGroup ReadGroup(DocumentLoader5 _loader)
    {
        ColorSourceGroup group = new ColorSourceGroup();
        // The group's name is the element's text value, empty when there is none, and its members
        // come from ReadChildren on the same element.
        group.SetName(_loader.CurrentContext().ReadValue(string.Empty));
        group.SetChildren(ShapeNodeReader.ReadChildren(_loader.CurrentContext(), _loader.GetDocumentContext()));
        return group;
    }

    private static BevelEntry ReadBevel(DocumentLoader5 _loader)
    {
        BevelEntry bevel = new BevelEntry();
        // Reads the same attribute that ReadLevel uses as the index; when it is absent, the empty
        // string goes to ParseShapeBevel.
        string bevelType = _loader.CurrentContext().GetAttribute(StringTable.Get(1247604588), string.Empty);
        bevel.SetBevel(DrawingEnumConverter.ParseShapeBevel(bevelType));
        bevel.SetTags(ReadTags(_loader.CurrentContext()));
        ReadColorSources(_loader, bevel);
        return bevel;
    }

    private static MarkerSettings ReadMarker(TokenReader3 _reader)
    {
        MarkerSettings marker = new MarkerSettings();
        // Only two attributes are read, with an empty symbol name and a size of 0 as defaults.
        marker.SetSymbolName(_reader.GetAttribute(StringTable.Get(1246957007), string.Empty));
        marker.SetMarkerSize(_reader.GetAttribute(StringTable.Get(1247183844), 0));
        return marker;
    }
}
