/// <summary>
/// Reads theme parts of a document.
/// </summary>
internal sealed class ThemeLoader : ParserBase2
{
    /// <summary>
    /// Every parse method reads through Reader(), which returns this loader's current context.
    /// Parsing therefore follows whichever context is on top when a method runs.
    /// </summary>
    private readonly DocumentLoader5 loader;

    /// <summary>
    /// Instances are created only by the static entry points, after the theme part's context has
    /// been made current.
    /// </summary>
    private ThemeLoader(DocumentLoader5 loader)
    {
        this.loader = loader;
    }

    /// <summary>
    /// Reads the theme part of the document and assigns the theme to the document.
    /// </summary>
    /// <param name="context">The context.</param>
    internal static void ImportDocumentTheme(DocumentContext context)
    {
        // Load options can skip themes, in which case the document is left without a theme from
        // this call.
        if (context.GetLoadOptions().SkipThemes())
        {
            return;
        }

        // A null loader means the document has no theme relationship, and nothing is created. The
        // PopContext at the end is reached only on the path where this part context was opened.
        DocxLoader partLoader = context.OpenPartContext(context.GetListContext().GetThemeRelationshipType());
        if (partLoader == null)
        {
            return;
        }

        ZenbeMex.Themes.Theme theme = new ZenbeMex.Themes.Theme();
        // The theme is attached to the document before its contents are read.
        context.TargetDocument.SetTheme(theme);

        // Font languages come from the document settings and are set before parsing.
        theme.SetFontLanguages(context.TargetDocument.GetSettings().ThemeFontLanguages);
        theme.SetSource(partLoader.GetSource(), partLoader.GetPartName());

        // Every relationship of the theme part is resolved into the theme's part collection before
        // the root element is parsed.
        foreach (CustomXmlPartRef relationship in partLoader.GetSource().GetRelationships())
        {
            // The explicit cast requires the context to be a DocumentLoader5 at run time;
            // otherwise it throws InvalidCastException.
            LoadRelatedPart(relationship, (DocumentLoader5)context, theme);
        }

        ThemeLoader themeLoader = new ThemeLoader(context);
        // ParseTheme reads the root element's name attribute and children, so the reader must be
        // positioned on the theme root.
        themeLoader.ParseTheme(theme);

        context.PopContext();
    }

    /// <summary>
    /// Creates a theme from the part that is currently being read.
    /// </summary>
    /// <param name="context">The context.</param>
    internal static ZenbeMex.Themes.Theme CreateDocumentTheme(DocumentContext context)
    {
        // Unlike ImportDocumentTheme, this method opens no part, sets no source, loads no
        // relationships and does not attach the theme to the document. The caller must have made
        // the part's context current, because this method pops it.
        ZenbeMex.Themes.Theme theme = new ZenbeMex.Themes.Theme();
        theme.SetFontLanguages(context.TargetDocument.GetSettings().ThemeFontLanguages);

        ThemeLoader themeLoader = new ThemeLoader(context);
        themeLoader.ParseTheme(theme);

        context.PopContext();

        return theme;
    }

    /// <summary>
    /// Imports the theme from given theme override relationship.
    /// </summary>
    /// <param name="context">The context.</param>
    internal static ZenbeMex.Themes.Theme LoadTheme(DocumentLoader5 context)
    {
        // Contexts that disallow nesting get no override theme, and null is returned.
        if (!context.AllowsNesting())
        {
            return null;
        }

        string partType = context.GetListContext().GetThemeOverrideRelationshipType();
        // The double cast throws InvalidCastException if the current context is not a DocxLoader.
        // Its source is the base for resolving the override relationship.
        DocxLoader currentLoader = (DocxLoader)(object)context.CurrentContext();
        DocumentSource3 part = context.ResolvePart(currentLoader.GetSource(), partType);
        // With no override part, nothing is pushed, so nothing is popped.
        if (part == null)
        {
            return null;
        }

        // The override part gets its own loader with DrawingML as the warning source. Pushing it
        // makes Reader() read the override part until the pop below.
        DocxLoader partLoader = new DocxLoader(part.OpenStream(), context.GetLoadOptions().WarningCallback, ZenbeMex.WarningSource.DrawingML, context.GetLoadContext());
        context.PushContext(partLoader);

        ZenbeMex.Themes.Theme theme = new ZenbeMex.Themes.Theme();
        theme.SetFontLanguages(context.GetDocument().GetSettings().ThemeFontLanguages);
        theme.SetSource(partLoader.GetSource(), partLoader.GetPartName());

        foreach (CustomXmlPartRef relationship in partLoader.GetSource().GetRelationships())
        {
            LoadRelatedPart(relationship, context, theme);
        }

        ThemeLoader themeLoader = new ThemeLoader(context);
        // Only ParseThemeElements runs here, not ParseTheme. The override part's root children are
        // read directly as font, color and format schemes, and the root gets no name attribute or
        // object defaults.
        themeLoader.ParseThemeElements(theme);

        context.PopContext();

        return theme;
    }

    /// <summary>
    /// Loads the part a relationship points to and stores it in the theme.
    /// </summary>
    /// <param name="relationship">Relationship</param>
    /// <param name="context">Import context</param>
    /// <param name="theme">Theme</param>
    private static void LoadRelatedPart(CustomXmlPartRef relationship, DocumentLoader5 context, ZenbeMex.Themes.Theme theme)
    {
        // Target paths are resolved against the current context's source. External relationships
        // and a current context that is not a DocxLoader are ignored silently.
        DocxLoader partLoader = (object)context.CurrentContext() as DocxLoader;
        if (relationship.IsExternal() || partLoader == null)
        {
            return;
        }

        string partName = partLoader.GetSource().GetTargetPath(relationship);
        DocumentSource3 part = context.LoadPart(partName);
        if (part != null)
        {
            // Stored parts are keyed by relationship id.
            theme.GetParts()[relationship.GetId()] = part;
        }
        else
        {
            // A part that cannot be loaded produces a DataLoss warning naming the part instead of
            // an exception, and loading continues.
            context.Warn(ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.Docx, string.Format(StringTable.Get(1247644741), partName));
        }
    }

    /// <summary>
    /// Parses the root element of the theme part.
    /// </summary>
    /// <param name="theme">theme</param>
    private void ParseTheme(ZenbeMex.Themes.Theme theme)
    {
        // The name attribute is read before the children are walked because it belongs to the root
        // element; it defaults to an empty string.
        theme.SetName(Reader().GetAttribute(StringTable.Get(1247144043), string.Empty));

        // Each branch must leave the reader past the current child so that ReadNextChild can
        // advance. Two recognized element names are consumed with Skip and their content is
        // discarded.
        while (Reader().ReadNextChild(StringTable.Get(1247642568)))
        {
            string elementName = Reader().GetLocalName();
            if (elementName == StringTable.Get(1247644698))
            {
                this.ParseThemeElements(theme);
            }
            else if (elementName == StringTable.Get(1247603485))
            {
                ((ChartElement)theme).SetEffectList(ExtensionFactory.ReadExtensionList(loader));
            }
            else if (elementName == StringTable.Get(1247644686))
            {
                // ParseObjectDefaults returns null for an empty element, so the theme's object
                // defaults can be set to null.
                theme.SetObjectDefaults(this.ParseObjectDefaults());
            }
            else if (elementName == StringTable.Get(1247642609) || elementName == StringTable.Get(1247642592))
            {
                Reader().Skip();
            }
            else
            {
                ParserBase2.SkipUnknownElement(Reader());
            }
        }
    }

    /// <summary>
    /// Parses the object defaults element.
    /// </summary>
    /// <returns></returns>
    private ShapeRefSlots ParseObjectDefaults()
    {
        // An empty element has no children, so null is returned rather than empty slots.
        if (Reader().IsEmptyElement())
        {
            return null;
        }

        ShapeRefSlots slots = new ShapeRefSlots();
        // The loop ends at the close of whichever element the reader is on, which is captured
        // here.
        string parentName = Reader().GetLocalName();
        while (Reader().ReadNextChild(parentName))
        {
            string elementName = Reader().GetLocalName();
            if (elementName == StringTable.Get(1247642564))
            {
                // Each of the three recognized children fills its own slot with a parsed shape
                // definition. A repeated child replaces the earlier value through the same setter.
                slots.FirstSlot(this.ParseShapeDefinition());
            }
            else if (elementName == StringTable.Get(1247642544))
            {
                slots.SecondSlot(this.ParseShapeDefinition());
            }
            else if (elementName == StringTable.Get(1247642540))
            {
                slots.ThirdSlot(this.ParseShapeDefinition());
            }
            else if (elementName == StringTable.Get(1247603485))
            {
                // The extension list is skipped only when it has content; an empty element has
                // nothing to read past.
                if (!Reader().IsEmptyElement())
                {
                    ParserBase2.SkipExtensions(Reader());
                }
            }
            else
            {
                ParserBase2.SkipUnknownElement(Reader());
            }
        }

        return slots;
    }

    /// <summary>
    /// Builds a definition from its children. Each property object is set on the definition first
    /// and then filled in place by the reader helpers, so the stored instance is the populated one.
    /// </summary>
    private ShapeDefinition ParseShapeDefinition()
    {
        ShapeDefinition definition = new ShapeDefinition();
        string parentName = Reader().GetLocalName();
        while (Reader().ReadNextChild(parentName))
        {
            string elementName = Reader().GetLocalName();
            if (elementName == StringTable.Get(1247603440))
            {
                definition.SetShapeProperties(new ShapeProperties());
                NodeAppender.Append(loader, definition.GetShapeProperties());
            }
            else if (elementName == StringTable.Get(1247602806))
            {
                definition.SetBodyProperties(new ChartDefaults());
                DocumentReader2.ReadRunProperties(loader, definition.GetBodyProperties(), loader.GetLoadContext());
            }
            else if (elementName == StringTable.Get(1247602785))
            {
                definition.SetListStyle(new StyleProperties());
                DocumentReader2.ReadParagraphProperties(loader, definition.GetListStyle());
            }
            else if (elementName == StringTable.Get(1247103895))
            {
                // The style is parsed straight from the reader using the load context.
                definition.SetStyle(ValueParser3.ParseStyle(Reader(), loader.GetLoadContext()));
            }
            else if (elementName == StringTable.Get(1247603485))
            {
                if (!Reader().IsEmptyElement())
                {
                    ParserBase2.SkipExtensions(Reader());
                }
            }
            else
            {
                ParserBase2.SkipUnknownElement(Reader());
            }
        }

        return definition;
    }

    /// <summary>
    /// Parses the theme elements: font, color and format schemes.
    /// </summary>
    /// <param name="theme"></param>
    private void ParseThemeElements(ZenbeMex.Themes.Theme theme)
    {
        // Taking the parent name from the current element lets this method serve both the
        // theme-elements child of the root and the root of an override part.
        string parentName = Reader().GetLocalName();
        while (Reader().ReadNextChild(parentName))
        {
            string elementName = Reader().GetLocalName();
            if (elementName == StringTable.Get(1247642520))
            {
                ParseFontScheme(theme);
            }
            else if (elementName == StringTable.Get(1247642511))
            {
                ParseColorScheme(theme);
            }
            else if (elementName == StringTable.Get(1247642495))
            {
                ParseFormatScheme(theme);
            }
            else if (elementName == StringTable.Get(1247603485))
            {
                if (!Reader().IsEmptyElement())
                {
                    ParserBase2.SkipExtensions(Reader());
                }
            }
            else
            {
                ParserBase2.SkipUnknownElement(Reader());
            }
        }
    }

    /// <summary>
    /// Parses the format scheme: fill, background fill, line and effect styles.
    /// </summary>
    /// <param name="theme">theme</param>
    private void ParseFormatScheme(ZenbeMex.Themes.Theme theme)
    {
        // The scheme name defaults to an empty string when the attribute is absent.
        theme.GetFormatScheme().SetName(Reader().GetAttribute(StringTable.Get(1247144043), string.Empty));

        // Unlike ParseThemeElements, this loop ends on a fixed element name, the same one matched
        // before calling it.
        while (Reader().ReadNextChild(StringTable.Get(1247642495)))
        {
            string elementName = Reader().GetLocalName();
            if (elementName == StringTable.Get(1247642479))
            {
                this.ParseFillStyles(theme.GetFormatScheme());
            }
            else if (elementName == StringTable.Get(1247642450))
            {
                this.ParseBackgroundFillStyles(theme.GetFormatScheme());
            }
            else if (elementName == StringTable.Get(1247642439))
            {
                ParseLineStyles(theme.GetFormatScheme());
            }
            else if (elementName == StringTable.Get(1247642422))
            {
                ParseEffectStyles(theme.GetFormatScheme());
            }
            else
            {
                ParserBase2.SkipUnknownElement(Reader());
            }
        }
    }

    /// <summary>
    /// Parses the list of fill styles.
    /// </summary>
    /// <param name="scheme"></param>
    private void ParseFillStyles(FormatScheme scheme)
    {
        // Children that ChildFactory.ReadFill returns as null are dropped, so the scheme can hold
        // fewer fills than there are child elements.
        while (Reader().ReadNextChild(StringTable.Get(1247642479)))
        {
            FillFormat2 fill = ChildFactory.ReadFill(loader);
            if (fill != null)
            {
                scheme.AddFill(fill);
            }
        }
    }

    /// <summary>
    /// Parses the list of background fill styles.
    /// </summary>
    /// <param name="scheme"></param>
    private void ParseBackgroundFillStyles(FormatScheme scheme)
    {
        // Same pattern as the fill list, but results go to the background fill list. Null results
        // are dropped.
        while (Reader().ReadNextChild(StringTable.Get(1247642450)))
        {
            FillFormat2 fill = ChildFactory.ReadFill(loader);
            if (fill != null)
            {
                scheme.AddBackgroundFill(fill);
            }
        }
    }

    /// <summary>
    /// Parses the list of line styles.
    /// </summary>
    /// <param name="scheme"></param>
    private void ParseLineStyles(FormatScheme scheme)
    {
        // Each child is read by LineFormatReader, and null results are dropped.
        while (Reader().ReadNextChild(StringTable.Get(1247642439)))
        {
            ShapeLineFormat line = LineFormatReader.Read(loader);
            if (line != null)
            {
                scheme.AddLine(line);
            }
        }
    }

    /// <summary>
    /// Parses the list of effect styles.
    /// </summary>
    /// <param name="scheme"></param>
    private void ParseEffectStyles(FormatScheme scheme)
    {
        while (Reader().ReadNextChild(StringTable.Get(1247642422)))
        {
            // Every effect style child adds a style, even one with no recognized children, because
            // there is no null filter here.
            EffectStyle style = new EffectStyle();
            this.ParseEffectStyle(style);

            scheme.AddEffectStyle(style);
        }
    }

    /// <summary>
    /// Parses a single effect style.
    /// </summary>
    /// <param name="style"></param>
    private void ParseEffectStyle(EffectStyle style)
    {
        // Two recognized names both go through EffectListReader and differ only in its last flag.
        // The other two go through DocumentParser4.
        while (Reader().ReadNextChild(StringTable.Get(1247642393)))
        {
            string elementName = Reader().GetLocalName();

            if (elementName == StringTable.Get(1247604724))
            {
                style.Add(EffectListReader.Read(loader, true, false));
            }
            else if (elementName == StringTable.Get(1247602719))
            {
                style.Add(DocumentParser4.ParseStyles(loader, true, Context()));
            }
            else if (elementName == StringTable.Get(1247604675))
            {
                style.Add(DocumentParser4.ParseLayout(loader, true, Context()));
            }
            else if (elementName == StringTable.Get(1247604708))
            {
                style.Add(EffectListReader.Read(loader, true, true));
            }
            else
            {
                ParserBase2.SkipUnknownElement(Reader());
            }
        }
    }

    /// <summary>
    /// Parses the color scheme.
    /// </summary>
    /// <param name="theme">theme</param>
    private void ParseColorScheme(ZenbeMex.Themes.Theme theme)
    {
        theme.GetColorScheme().SetName(Reader().GetAttribute(StringTable.Get(1247144043), string.Empty));

        while (Reader().ReadNextChild(StringTable.Get(1247642511)))
        {
            // The same local name serves two roles. It is matched against the twelve color slot
            // names, and ThemeColorNames maps it to the theme color that receives the value.
            string colorName = Reader().GetLocalName();
            string elementName = Reader().GetLocalName();
            ColorSource color = null;

            if (elementName == StringTable.Get(1247259664)
                || elementName == StringTable.Get(1247259650)
                || elementName == StringTable.Get(1247257596)
                || elementName == StringTable.Get(1247257582)
                || elementName == StringTable.Get(1247257560)
                || elementName == StringTable.Get(1247257546)
                || elementName == StringTable.Get(1247257512)
                || elementName == StringTable.Get(1247257510)
                || elementName == StringTable.Get(1247257465)
                || elementName == StringTable.Get(1247257463)
                || elementName == StringTable.Get(1247257500)
                || elementName == StringTable.Get(1247257485))
            {
                // ReadColor steps into the slot element and parses its first child as the color.
                color = ReadColor(Reader(), Context());
            }
            else if (elementName == StringTable.Get(1247603485))
            {
                if (!Reader().IsEmptyElement())
                {
                    ParserBase2.SkipExtensions(Reader());
                }
            }
            else
            {
                ParserBase2.SkipUnknownElement(Reader());
            }

            // Extension lists, unknown elements and empty slots leave color null, so nothing is
            // set for them.
            if (color != null)
            {
                theme.GetColorScheme().SetColor(color, ThemeColorNames.ParseThemeColor(colorName));
            }
        }
    }

    /// <summary>
    /// Reads the color contained in the current element.
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="context"></param>
    /// <returns></returns>
    private static ColorSource ReadColor(TokenReader3 reader, LoadContext context)
    {
        // An element with no child yields null, which makes the caller skip that slot.
        if (!reader.ReadNextChild(reader.GetLocalName()))
        {
            return null;
        }

        return ShapeNodeReader.ParseNode(reader, context);
    }

    /// <summary>
    /// Parses the font scheme: major and minor fonts.
    /// </summary>
    /// <param name="theme">theme</param>
    private void ParseFontScheme(ZenbeMex.Themes.Theme theme)
    {
        // The font scheme name is stored on the theme itself, defaulting to an empty string.
        theme.SetFontSchemeName(Reader().GetAttribute(StringTable.Get(1247144043), string.Empty));

        while (Reader().ReadNextChild(StringTable.Get(1247642520)))
        {
            string elementName = Reader().GetLocalName();
            if (elementName == StringTable.Get(1247642383))
            {
                // Major and minor font collections are parsed by the same method and differ only
                // in where the result is stored.
                theme.SetMajorFonts(ParseThemeFonts());
            }
            else if (elementName == StringTable.Get(1247642367))
            {
                theme.SetMinorFonts(ParseThemeFonts());
            }
            else if (elementName == StringTable.Get(1247603485))
            {
                if (!Reader().IsEmptyElement())
                {
                    ParserBase2.SkipExtensions(Reader());
                }
            }
            else
            {
                ParserBase2.SkipUnknownElement(Reader());
            }
        }
    }

    /// <summary>
    /// Parses a major or minor font collection.
    /// </summary>
    /// <returns></returns>
    private ZenbeMex.Themes.ThemeFonts ParseThemeFonts()
    {
        ZenbeMex.Themes.ThemeFonts fonts = new ZenbeMex.Themes.ThemeFonts();
        // The collection's own element name bounds the loop, so the method works for either the
        // major or the minor element.
        string parentName = Reader().GetLocalName();

        while (Reader().ReadNextChild(parentName))
        {
            string elementName = Reader().GetLocalName();
            if (elementName == StringTable.Get(1247037492))
            {
                // Latin, East Asian and complex script fonts are each built from attributes alone
                // by ParseFontInfo.
                fonts.LatinInfo = ParseFontInfo();
            }
            else if (elementName == StringTable.Get(1247593076))
            {
                fonts.EastAsianInfo = ParseFontInfo();
            }
            else if (elementName == StringTable.Get(1247593049))
            {
                fonts.ComplexScriptInfo = ParseFontInfo();
            }
            else if (elementName == StringTable.Get(1247037734))
            {
                this.ParseSupplementalFont(fonts);
            }
            else if (elementName == StringTable.Get(1247603485))
            {
                if (!Reader().IsEmptyElement())
                {
                    ParserBase2.SkipExtensions(Reader());
                }
            }
            else
            {
                ParserBase2.SkipUnknownElement(Reader());
            }
        }

        return fonts;
    }

    /// <summary>
    /// Parses the attributes of a font element.
    /// </summary>
    /// <returns></returns>
    private ZenbeMex.Fonts.FontInfo ParseFontInfo()
    {
        // Only attributes are visited here; the reader is never moved into child elements.
        ZenbeMex.Fonts.FontInfo fontInfo = new ZenbeMex.Fonts.FontInfo();

        while (Reader().MoveToNextAttribute())
        {
            string attributeName = Reader().GetLocalName();
            if (attributeName == StringTable.Get(1247592992))
            {
                // The charset is read as an integer.
                fontInfo.Charset = Reader().GetIntValue();
            }
            else if (attributeName == StringTable.Get(1247592978))
            {
                // The panose value is parsed from hex text with a length argument of 10.
                fontInfo.Panose = ContentFormatter.ParseHexBytes(Reader().GetValue(), 10);
            }
            else if (attributeName == StringTable.Get(1247592973))
            {
                // Any integer is cast to FontPitch, including values that have no named member.
                fontInfo.Pitch = (ZenbeMex.Fonts.FontPitch)Reader().GetIntValue();
            }
            else if (attributeName == StringTable.Get(1247592947))
            {
                // This attribute name is the same one ParseSupplementalFont reads as the typeface.
                fontInfo.SetName(Reader().GetValue());
            }
            else
            {
                ParserBase2.SkipUnknownAttribute(Reader());
            }
        }

        return fontInfo;
    }

    /// <summary>
    /// Parse supplemental font element
    /// </summary>
    /// <param name="fonts"></param>
    private void ParseSupplementalFont(ZenbeMex.Themes.ThemeFonts fonts)
    {
        string script = null;
        string typeface = null;

        while (Reader().MoveToNextAttribute())
        {
            string attributeName = Reader().GetLocalName();
            if (attributeName == StringTable.Get(1246928286))
            {
                script = Reader().GetValue();
            }
            else if (attributeName == StringTable.Get(1247592947))
            {
                typeface = Reader().GetValue();
            }
            else
            {
                ParserBase2.SkipUnknownAttribute(Reader());
            }
        }

        // Entries without script text are discarded. The typeface may still be null when its
        // attribute is absent.
        if (StringHelper.HasText(script))
        {
            SupplementalFont font = new SupplementalFont(script, typeface);
            // The font is stored in the collection under its script.
            fonts.GetSupplementalFonts()[font.GetScript()] = font;
        }
    }

    /// <summary>
    /// Because this resolves the loader's current context on every call, pushing a context
    /// redirects all later reads.
    /// </summary>
    private TokenReader3 Reader()
    {
        return loader.CurrentContext();
    }

    private LoadContext Context()
    {
        return loader.GetLoadContext();
    }
}
