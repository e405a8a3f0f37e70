/*
 * Builds Theme objects from theme XML in a package and fills them from the reader the context
 * currently exposes. Each of the three static entry points creates a Theme and layers sources into
 * it in rising priority through repeated fiyd calls. It then constructs a reader instance and runs
 * ReadThemeContent, which walks the root element and hands each child to a method for fonts,
 * colors, object defaults or extension lists. Every reading method pulls the same XML reader from
 * the shared context on each call, so they run in document order while that reader sits inside the
 * element they expect. Each entry point calls akic on the context after reading.
 */
using ZenbeMex.Fonts;
using ZenbeMex.Themes;

/// <summary>
/// Loads a theme.
/// </summary>
internal sealed class ChartTitleReader : ReaderBase
{
    /// <summary>
    /// Shared reader context: every element read goes through its akhr() reader, and the
    /// sub-parsers get its dzbj() parse state.
    /// </summary>
    private readonly ReaderContext context;

    /// <summary>
    /// Private, so instances come only from the static entry points, and each of those builds a new
    /// one for a single read.
    /// </summary>
    private ChartTitleReader(ReaderContext doc)
    {
        context = doc;
    }

    /// <summary>
    /// Layers the default theme, the shared theme source and any chained relation parts into a new
    /// Theme, then reads the theme content. Returns before creating anything when dzbi().fgju() is
    /// true, and returns before the theme is handed to fcuv when akib yields no reader.
    /// </summary>
    internal static void ApplyThemeToDocument(PackageContext drawingCanvas)
    {
        if (drawingCanvas.dzbi().fgju())
            return;

        DocxReader relsReader = drawingCanvas.akib(drawingCanvas.akhl().aigh());
        if (relsReader == null)
            return;

        Theme dmlTheme = new Theme();
        // The theme goes to fcuv before any source is layered into it and before any content is
        // read.
        drawingCanvas.SourceDocument.fcuv(dmlTheme);

        // add default theme at first as the lowest priority theme
        dmlTheme.fiyd(drawingCanvas.SourceDocument.fcyf().byds);

        // next, use theme from shared document resources
        dmlTheme.fiyd(relsReader.GetSourceDocument(), relsReader.bcux());

        // finally, use resources from DML part relations (highest priority)
        foreach (PackageRelationship relation in relsReader.GetSourceDocument().enho())
            LoadChainedPart(relation, drawingCanvas, dmlTheme);

        // Content reading comes last, so it runs after all three sources have been layered in.
        ChartTitleReader themeLoader = new ChartTitleReader(drawingCanvas);
        themeLoader.ReadThemeContent(dmlTheme);
        // akic is called only after ReadThemeContent returns, as in the other two entry points.
        drawingCanvas.akic();
    }

    /// <summary>
    /// Builds a Theme from the default theme and the content read from the context's current
    /// reader. Unlike ApplyThemeToDocument, it has no early exits, loads no shared source or
    /// chained parts and never calls fcuv.
    /// </summary>
    internal static Theme CreateDocumentTheme(PackageContext drawingCanvas)
    {
        Theme dmlTheme = new Theme();

        // Add default theme at first as the lowest priority theme.
        dmlTheme.fiyd(drawingCanvas.SourceDocument.fcyf().byds);

        ChartTitleReader themeLoader = new ChartTitleReader(drawingCanvas);
        themeLoader.ReadThemeContent(dmlTheme);
        drawingCanvas.akic();

        return dmlTheme;
    }

    /// <summary>
    /// Returns the <see cref="Theme"/> contained in the specified part, or <c>null</c> if the part doesn't
    /// contain any theme information.
    /// </summary>
    internal static Theme ReadTheme(ReaderContext docPartContext)
    {
        // When akid() is false, or no theme entry is found for this part, the method returns null
        // and no theme reader is created.
        if (!docPartContext.akid())
            return null;

        // The part name from akhl().aigi() is paired with the relations document to locate the
        // theme entry. The hard cast below throws InvalidCastException if akhr() is not a
        // DocxReader, unlike the as-cast in LoadChainedPart.
        var partName = docPartContext.akhl().aigi();

        // Get the relations for this part.
        DocxReader relsReader = (DocxReader)(object)docPartContext.akhr();

        // Look for the theme part.
        ArchiveEntry themePart = docPartContext.akhm(relsReader.GetSourceDocument(), partName);
        if (themePart == null)
            return null;

        // Load the theme itself.
        var themeXmlReader = new DocxReader(themePart.enhi(),
            docPartContext.dzbi().WarningCallback, ZenbeMex.WarningSource.DrawingML, docPartContext.dzbj());
        // The new reader over the theme entry goes to the context through akhk before anything is
        // read. Its warning callback, DrawingML warning source and parse state come from the same
        // context.
        docPartContext.akhk(themeXmlReader);

        // Add default theme at first as the lowest priority theme.
        Theme dmlTheme = new Theme();
        dmlTheme.fiyd(docPartContext.akhs().fcyf().byds);

        // Second layer: the theme reader's own source document and its bcux() value, applied after
        // the defaults.
        dmlTheme.fiyd(themeXmlReader.GetSourceDocument(), themeXmlReader.bcux());
        // Load chained resources from the part relations.
        foreach (PackageRelationship relation in themeXmlReader.GetSourceDocument().enho())
            LoadChainedPart(relation, docPartContext, dmlTheme);

        // ReadThemeContent reads through context.akhr(), not through themeXmlReader directly.
        ChartTitleReader themeLoader = new ChartTitleReader(docPartContext);
        // The root attribute and its children, including the theme elements, are read here.
        themeLoader.ReadThemeContent(dmlTheme);
        docPartContext.akic();
        return dmlTheme;
    }

    /// <summary>
    /// Resolves one relation target and records its archive entry on the theme under the key from
    /// relation.dmpm(). Relations for which dmpp() is true are skipped. Every relation is skipped
    /// when the context's current reader is not a DocxReader, because the as-cast then gives null.
    /// </summary>
    private static void LoadChainedPart(PackageRelationship relation, ReaderContext docPartContext, Theme dmlTheme)
    {
        // The target name is resolved through the context's current reader, which need not be the
        // reader whose relations the caller iterates.
        DocxReader relsReader = (object)docPartContext.akhr() as DocxReader;
        if (relation.dmpp() || relsReader == null)
            return;

        // Resolve the chained part and store it by the relation type.
        string chainedPartName = relsReader.GetSourceDocument().enhi(relation);
        ArchiveEntry themePart = docPartContext.akhn(chainedPartName);
        if (themePart != null)
        {
            dmlTheme.fiyj()[relation.dmpm()] = themePart;
        }
        else
        {
            // When the entry is missing, nothing is stored and a DataLoss warning names the part;
            // the caller's loop continues with the remaining relations.
            docPartContext.dzap(ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.Docx,
                string.Format(StringTable2.Lookup(-2076398999), chainedPartName));
        }
    }

    /// <summary>
    /// Reads the theme root. First an attribute value is read, with string.Empty as the second
    /// argument to bcub, and stored through fiyd. Then each child is dispatched on the name bcun
    /// returns. Two named children are skipped outright with SkipToEnd, and unrecognised ones go to
    /// agve.
    /// </summary>
    private void ReadThemeContent(Theme dmlTheme)
    {
        dmlTheme.fiyd(bagNormalNamespace().bcub(StringTable2.Lookup(-2076914704), string.Empty));

        // The loop continues while bcub reports another child within the element named by this
        // table entry.
        while (bagNormalNamespace().bcub(StringTable2.Lookup(-2076398852)))
        {
            var childElementName = bagNormalNamespace().bcun();
            if (childElementName == StringTable2.Lookup(-2076398962))
            {
                ReadThemeElements(dmlTheme);
            }
            else if (childElementName == StringTable2.Lookup(-2076322431))
            {
                ((IListHolder)dmlTheme).TabStops(ChartFormatter2.cstx(context));
            }
            else if (childElementName == StringTable2.Lookup(-2076398926))
            {
                dmlTheme.fiyd(ReadExtensionList());
            }
            else if (childElementName == StringTable2.Lookup(-2076398939)
                     || childElementName == StringTable2.Lookup(-2076398892))
            {
                //Ignored.
                bagNormalNamespace().SkipToEnd();
            }
            else
            {
                ReaderBase.agve(bagNormalNamespace());
            }
        }
    }

    /// <summary>
    /// Returns null when bcup() is true, before any list object is created. Otherwise the current
    /// element's name bounds the loop, and each of three child kinds is read as a ContextSlots and
    /// passed to its own method: epqd, epqe or epqf.
    /// </summary>
    private vrn ReadExtensionList()
    {
        if (bagNormalNamespace().bcup())
            return null;

        vrn rawExtensions = new vrn();
        // Taken once before the loop, because inside it bcun is reused for each child's name.
        var al = bagNormalNamespace().bcun();
        while (bagNormalNamespace().bcub(al))
        {
            var ccm = bagNormalNamespace().bcun();
            if (ccm == StringTable2.Lookup(-2076398872))
            {
                rawExtensions.epqd(ReadExtension());
            }
            else if (ccm == StringTable2.Lookup(-2076398876))
            {
                rawExtensions.epqe(ReadExtension());
            }
            else if (ccm == StringTable2.Lookup(-2076398320))
            {
                rawExtensions.epqf(ReadExtension());
            }
            else if (ccm == StringTable2.Lookup(-2076322431))
            {
                // This entry is passed to agvd only when bcup() is false; when bcup() is true
                // nothing is called for it. The same pattern recurs in the other loops.
                if (!bagNormalNamespace().bcup())
                    ReaderBase.agvd(bagNormalNamespace());
            }
            else
            {
                ReaderBase.agve(bagNormalNamespace());
            }
        }

        return rawExtensions;
    }

    /// <summary>
    /// Reads one extension element into up to four slots. The first is a FormatSettings5 filled by
    /// ChartTextReader. The second and third are a ShapeProperties and a ParagraphFormat2 filled by
    /// the two cesu overloads, and only the first of these gets the parse state. The fourth is a
    /// value from vcf.elqm. Slots whose child is absent are not set here.
    /// </summary>
    private ContextSlots ReadExtension()
    {
        ContextSlots dmlExt = new ContextSlots();
        string tn = bagNormalNamespace().bcun();
        while (bagNormalNamespace().bcub(tn))
        {
            var lkj = bagNormalNamespace().bcun();
            if (lkj == StringTable2.Lookup(-2076322396))
            {
                dmlExt.SetPrimary(new FormatSettings5());
                ChartTextReader.ReadChildNodes(context, (IStyleSet)dmlExt.GetPrimary());
            }
            else if (lkj == StringTable2.Lookup(-2076322214))
            {
                dmlExt.SetSecondary(new ShapeProperties());
                ChartElementWriter.cesu(context, dmlExt.GetSecondary(), context.dzbj());
            }
            else if (lkj == StringTable2.Lookup(-2076322219))
            {
                dmlExt.SetTertiary(new ParagraphFormat2());
                ChartElementWriter.cesu(context, dmlExt.GetTertiary());
            }
            else if (lkj == StringTable2.Lookup(-2076937115))
            {
                dmlExt.SetQuaternary(vcf.elqm(bagNormalNamespace(), context.dzbj()));
            }
            else if (lkj == StringTable2.Lookup(-2076322431))
            {
                if (!bagNormalNamespace().bcup())
                    ReaderBase.agvd(bagNormalNamespace());
            }
            else
            {
                ReaderBase.agve(bagNormalNamespace());
            }
        }

        return dmlExt;
    }

    /// <summary>
    /// Dispatches the three theme sections: font scheme, color entries and object defaults. Each
    /// handler loops on the same element name this dispatch just matched, so it relies on being
    /// called while the reader is on that element.
    /// </summary>
    private void ReadThemeElements(Theme dmlTheme)
    {
        var al = bagNormalNamespace().bcun();
        while (bagNormalNamespace().bcub(al))
        {
            var ccm = bagNormalNamespace().bcun();
            if (ccm == StringTable2.Lookup(-2076398324))
            {
                ReadFontScheme(dmlTheme);
            }
            else if (ccm == StringTable2.Lookup(-2076398285))
            {
                ReadColorEntries(dmlTheme);
            }
            else if (ccm == StringTable2.Lookup(-2076398301))
            {
                ReadObjectDefaults(dmlTheme);
            }
            else if (ccm == StringTable2.Lookup(-2076322431))
            {
                if (!bagNormalNamespace().bcup())
                    ReaderBase.agvd(bagNormalNamespace());
            }
            else
            {
                ReaderBase.agve(bagNormalNamespace());
            }
        }
    }

    /// <summary>
    /// Reads an attribute into fiyo() through dfaa, then the four style collections of fiyo():
    /// fills, alternate fills, line formats and format sets. Unlike most loops here, it has no bcup
    /// branch, and every unmatched child goes to agve.
    /// </summary>
    private void ReadObjectDefaults(Theme dmlTheme)
    {
        dmlTheme.fiyo().dfaa(bagNormalNamespace().bcub(StringTable2.Lookup(-2076914704), string.Empty));

        while (bagNormalNamespace().bcub(StringTable2.Lookup(-2076398301)))
        {
            var ccm = bagNormalNamespace().bcun();
            if (ccm == StringTable2.Lookup(-2076398253))
            {
                ReadFillStyles(dmlTheme.fiyo());
            }
            else if (ccm == StringTable2.Lookup(-2076398266))
            {
                ReadAlternateFillStyles(dmlTheme.fiyo());
            }
            else if (ccm == StringTable2.Lookup(-2076398229))
            {
                ReadLineFormats(dmlTheme.fiyo());
            }
            else if (ccm == StringTable2.Lookup(-2076398182))
            {
                ReadFormatSets(dmlTheme.fiyo());
            }
            else
            {
                ReaderBase.agve(bagNormalNamespace());
            }
        }
    }

    /// <summary>
    /// Each child is parsed by FieldCodeParser.ParseNode. Null results are dropped, so fewer styles
    /// than children may be stored.
    /// </summary>
    private void ReadFillStyles(oqu dmlTheme)
    {
        while (bagNormalNamespace().bcub(StringTable2.Lookup(-2076398253)))
        {
            FillStyle3 dmlStyle = FieldCodeParser.ParseNode(context);
            if (dmlStyle != null)
                dmlTheme.dfaa(dmlStyle);
        }
    }

    /// <summary>
    /// Same as ReadFillStyles, but bounded by a different element name and stored with dfab instead
    /// of dfaa.
    /// </summary>
    private void ReadAlternateFillStyles(oqu dmlTheme)
    {
        while (bagNormalNamespace().bcub(StringTable2.Lookup(-2076398266)))
        {
            FillStyle3 dmlStyle = FieldCodeParser.ParseNode(context);
            if (dmlStyle != null)
                dmlTheme.dfab(dmlStyle);
        }
    }

    /// <summary>
    /// Null results from ShapeLineParser.Parse are dropped rather than stored.
    /// </summary>
    private void ReadLineFormats(oqu dmlTheme)
    {
        while (bagNormalNamespace().bcub(StringTable2.Lookup(-2076398229)))
        {
            LineFormat lineFormat = ShapeLineParser.Parse(context);
            if (lineFormat != null)
                dmlTheme.dfaa(lineFormat);
        }
    }

    /// <summary>
    /// Every child yields a FormatSet added through dfaa, even when ReadFormatSet recognised
    /// nothing in it.
    /// </summary>
    private void ReadFormatSets(oqu dmlTheme)
    {
        while (bagNormalNamespace().bcub(StringTable2.Lookup(-2076398182)))
        {
            FormatSet dmlRawExtensions = new FormatSet();
            ReadFormatSet(dmlRawExtensions);
            dmlTheme.dfaa(dmlRawExtensions);
        }
    }

    /// <summary>
    /// Each child is matched against four entries. Two of them both call SetShading, differing only
    /// in the last flag passed to ElementReader.ReadItemList. The other two use ChartSeriesBuilder
    /// with the shared parse state.
    /// </summary>
    private void ReadFormatSet(FormatSet dmlRawExtensions)
    {
        while (bagNormalNamespace().bcub(StringTable2.Lookup(-2076398195)))
        {
            var al = bagNormalNamespace().bcun();
            if (al == StringTable2.Lookup(-2076322088))
            {
                dmlRawExtensions.SetShading(ElementReader.ReadItemList(context, true, false));
            }
            else if (al == StringTable2.Lookup(-2076322173))
            {
                dmlRawExtensions.SetBorders(ChartSeriesBuilder.cjpu(context, true, ParseState()));
            }
            else if (al == StringTable2.Lookup(-2076322057))
            {
                dmlRawExtensions.SetFormatting(ChartSeriesBuilder.cjpv(context, true, ParseState()));
            }
            else if (al == StringTable2.Lookup(-2076322104))
            {
                dmlRawExtensions.SetShading(ElementReader.ReadItemList(context, true, true));
            }
            else
            {
                ReaderBase.agve(bagNormalNamespace());
            }
        }
    }

    /// <summary>
    /// Reads an attribute into fiyn() with fiyy, then the color children, calling bcun twice per
    /// child. The first result becomes the color slot through ThemeColorConverter.ParseThemeColor.
    /// The second is matched against twelve table entries, and a match is parsed by ReadColorEntry.
    /// Only a non-null result is stored with fiyx, so unrecognised or empty children store nothing.
    /// </summary>
    private void ReadColorEntries(Theme dmlTheme)
    {
        dmlTheme.fiyn().fiyy(bagNormalNamespace().bcub(StringTable2.Lookup(-2076914704), string.Empty));
        while (bagNormalNamespace().bcub(StringTable2.Lookup(-2076398285)))
        {
            // Reset for each child so a color parsed earlier is never stored under the next slot.
            ColorConverter4 dmlEffects = null;
            var tn = bagNormalNamespace().bcun();
            var febName = bagNormalNamespace().bcun();
            if (febName == StringTable2.Lookup(-2076799940)
                || febName == StringTable2.Lookup(-2076799955)
                || febName == StringTable2.Lookup(-2076799568)
                || febName == StringTable2.Lookup(-2076799582)
                || febName == StringTable2.Lookup(-2076799524)
                || febName == StringTable2.Lookup(-2076799538)
                || febName == StringTable2.Lookup(-2076799496)
                || febName == StringTable2.Lookup(-2076799510)
                || febName == StringTable2.Lookup(-2076799992)
                || febName == StringTable2.Lookup(-2076799994)
                || febName == StringTable2.Lookup(-2076799911)
                || febName == StringTable2.Lookup(-2076799913))
            {
                dmlEffects = ReadColorEntry(bagNormalNamespace(), ParseState());
            }
            else if (febName == StringTable2.Lookup(-2076322431))
            {
                if (!bagNormalNamespace().bcup())
                    ReaderBase.agvd(bagNormalNamespace());
            }
            else
            {
                ReaderBase.agve(bagNormalNamespace());
            }

            if (dmlEffects != null)
                dmlTheme.fiyn().fiyx(dmlEffects, ThemeColorConverter.ParseThemeColor(tn));
        }
    }

    /// <summary>
    /// Returns null when bcub, given the current name from bcun, returns false. Otherwise the color
    /// is built by ElementParser2.CreateAndParse with the passed state. It is static, so it depends
    /// only on its arguments.
    /// </summary>
    private static ColorConverter4 ReadColorEntry(ReaderBase2 reader, ParseState3 state)
    {
        if (!reader.bcub(reader.bcun()))
            return null;

        return ElementParser2.CreateAndParse(reader, state);
    }

    /// <summary>
    /// Stores an attribute with fiye, then reads two ThemeFonts children: one goes to fiyd and the
    /// other to fiye, overloads of the same methods used for other values.
    /// </summary>
    private void ReadFontScheme(Theme dmlTheme)
    {
        dmlTheme.fiye(bagNormalNamespace().bcub(StringTable2.Lookup(-2076914704), string.Empty));

        while (bagNormalNamespace().bcub(StringTable2.Lookup(-2076398324)))
        {
            var tn = bagNormalNamespace().bcun();
            if (tn == StringTable2.Lookup(-2076398157))
            {
                dmlTheme.fiyd(ReadThemeFonts());
            }
            else if (tn == StringTable2.Lookup(-2076398173))
            {
                dmlTheme.fiye(ReadThemeFonts());
            }
            else if (tn == StringTable2.Lookup(-2076322431))
            {
                if (!bagNormalNamespace().bcup())
                    ReaderBase.agvd(bagNormalNamespace());
            }
            else
            {
                ReaderBase.agve(bagNormalNamespace());
            }
        }
    }

    /// <summary>
    /// Reads one font collection, bounded by the current element's name. Three entries fill fizb,
    /// fizc and fizd through ReadFontInfo, and a fourth adds a source/target pair. A repeated child
    /// assigns its field again, so the last one read is kept.
    /// </summary>
    private ThemeFonts ReadThemeFonts()
    {
        var fonts = new ThemeFonts();
        var tn = bagNormalNamespace().bcun();
        while (bagNormalNamespace().bcub(tn))
        {
            var febName = bagNormalNamespace().bcun();
            if (febName == StringTable2.Lookup(-2076874028))
            {
                fonts.fizb = ReadFontInfo();
            }
            else if (febName == StringTable2.Lookup(-2076316584))
            {
                fonts.fizc = ReadFontInfo();
            }
            else if (febName == StringTable2.Lookup(-2076316595))
            {
                fonts.fizd = ReadFontInfo();
            }
            else if (febName == StringTable2.Lookup(-2076873786))
            {
                ReadSourceTargetPair(fonts);
            }
            else if (febName == StringTable2.Lookup(-2076322431))
            {
                if (!bagNormalNamespace().bcup())
                    ReaderBase.agvd(bagNormalNamespace());
            }
            else
            {
                ReaderBase.agve(bagNormalNamespace());
            }
        }

        return fonts;
    }

    /// <summary>
    /// Reads attributes only, while bcuf() returns true, and consumes no child elements. The entry
    /// also used for val in ReadSourceTargetPair goes to fftd here, and unknown attributes go to
    /// agvg.
    /// </summary>
    private FontInfo ReadFontInfo()
    {
        var info = new FontInfo();
        while (bagNormalNamespace().bcuf())
        {
            var attrName = bagNormalNamespace().bcun();
            if (attrName == StringTable2.Lookup(-2076316524))
            {
                info.Charset = bagNormalNamespace().bcur();
            }
            else if (attrName == StringTable2.Lookup(-2076316538))
            {
                info.Panose = ValueConverter8.HexToBytes(bagNormalNamespace().bcuq(), 10);
            }
            else if (attrName == StringTable2.Lookup(-2076316495))
            {
                // The enum cast does not validate, so any integer from bcur is stored as a
                // FontPitch, including values with no named member.
                info.Pitch = (FontPitch)bagNormalNamespace().bcur();
            }
            else if (attrName == StringTable2.Lookup(-2076316505))
            {
                info.fftd(bagNormalNamespace().bcuq());
            }
            else
            {
                ReaderBase.agvg(bagNormalNamespace());
            }
        }

        return info;
    }

    /// <summary>
    /// Collects two attributes in any order. The pair is stored only when tag passes
    /// StringHelper.IsValid, keyed by its Source() value. val stays null if its attribute is
    /// absent.
    /// </summary>
    private void ReadSourceTargetPair(ThemeFonts fonts)
    {
        string tag = null;
        string val = null;
        while (bagNormalNamespace().bcuf())
        {
            var attrName = bagNormalNamespace().bcun();
            if (attrName == StringTable2.Lookup(-2076984789))
            {
                tag = bagNormalNamespace().bcuq();
            }
            else if (attrName == StringTable2.Lookup(-2076316505))
            {
                val = bagNormalNamespace().bcuq();
            }
            else
            {
                ReaderBase.agvg(bagNormalNamespace());
            }
        }

        if (StringHelper.IsValid(tag))
        {
            var newDef = new SourceTargetPair(tag, val);
            fonts.fizh()[newDef.Source()] = newDef;
        }
    }

    /// <summary>
    /// Fetched from the context on every call rather than cached, so every reader method uses
    /// whatever akhr() returns at that moment.
    /// </summary>
    private ReaderBase2 bagNormalNamespace()
    {
        return context.akhr();
    }

    private ParseState3 ParseState()
    {
        return context.dzbj();
    }
}
