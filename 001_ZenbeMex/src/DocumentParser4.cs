/// <summary>
/// Builds SeriesGroup and StyleSettings objects by walking the TokenReader3 from
/// DocumentLoader5.CurrentContext() and matching each tag against StringTable entries. Each static
/// entry point creates one parser instance, and its private readers share the same reader and
/// LoadContext, so each read advances the stream for the next. Element readers follow one order: an
/// aavb loop, then aava, then an aaux loop over child tags. Unmatched tags go to ParserBase2.csnx
/// in the first loop and to csnv in the second, and extension tags go to ExtensionFactory.empw.
/// </summary>
internal sealed class DocumentParser4 : ParserBase2
{
    private readonly DocumentLoader5 loader;
    private readonly TokenReader3 reader;
    private readonly LoadContext context;
    /// <summary>
    /// The reader is fetched once here and used by every private reader method.
    /// </summary>
    private DocumentParser4(DocumentLoader5 loader, LoadContext context) : base()
    {
        this.loader = loader;
        this.reader = this.loader.CurrentContext();
        this.context = context;
    }

    /// <summary>
    /// Passes false for allowNameConversion; ParseLayoutDefault does the same for ParseLayout.
    /// </summary>
    internal static SeriesGroup ParseStylesDefault(DocumentLoader5 loader, LoadContext context)
    {
        return ParseStyles(loader, false, context);
    }

    /// <summary>
    /// Loops over child tags until aaux reports the end of the element named by the table entry.
    /// Regions are read into new objects and added with dvea, while transform and fill data are
    /// written in place into the objects returned by theme.dveb() and theme.dvec().
    /// </summary>
    internal static SeriesGroup ParseStyles(DocumentLoader5 loader, bool allowNameConversion, LoadContext context)
    {
        TokenReader3 list = loader.CurrentContext();
        DocumentParser4 parser = new DocumentParser4(loader, context);
        SeriesGroup theme = new SeriesGroup(allowNameConversion);
        while (list.aaux(StringTable.cgza(1247602719))) {
            string tag = list.aavj();
            if (tag == StringTable.cgza(1247596407)) {
                theme.dvea(parser.ReadRegion());
            } else if (tag == StringTable.cgza(1247596384)) {
                parser.ReadTransform(theme.dveb());
            } else if (tag == StringTable.cgza(1247596371)) {
                parser.ReadFill(theme.dvec());
            } else if (tag == StringTable.cgza(1247603485)) {
                theme.aybg(ExtensionFactory.empw(loader));
            } else {
                ParserBase2.csnv(list);
            }
        }
        return theme;
    }

    internal static StyleSettings ParseLayoutDefault(DocumentLoader5 loader, LoadContext context)
    {
        return ParseLayout(loader, false, context);
    }

    /// <summary>
    /// Works in two passes: the aavb pass sets opacity, height, width and mode, then aava runs, and
    /// the aaux pass reads brushes, pens and extensions.
    /// </summary>
    internal static StyleSettings ParseLayout(DocumentLoader5 loader, bool allowNameConversion, LoadContext context)
    {
        TokenReader3 list = loader.CurrentContext();
        // The root tag is captured before any reading so that the child loop later stops at the
        // end of that same element, whatever its name.
        string rootTag = list.aavj();
        StyleSettings dataRoot = new StyleSettings(allowNameConversion);
        string tag;
        while (list.aavb()) {
            tag = list.aavj();
            if (tag == StringTable.cgza(1247022057)) {
                dataRoot.SetOpacity(list.damq(context));
            } else if (tag == StringTable.cgza(1247596364)) {
                dataRoot.SetHeight(list.aavq());
            } else if (tag == StringTable.cgza(1247596339)) {
                dataRoot.SetWidth(list.aavq());
            } else if (tag == StringTable.cgza(1247596332)) {
                dataRoot.SetMode(DrawingEnumConverter.ParseShapeTextEffect(list.aavm()));
            } else {
                ParserBase2.csnx(list);
            }
        }
        list.aava();
        DocumentParser4 parser = new DocumentParser4(loader, context);
        while (list.aaux(rootTag)) {
            tag = list.aavj();
            if (tag == StringTable.cgza(1247596305)) {
                dataRoot.SetStartBrush(parser.ReadBrush());
            } else if (tag == StringTable.cgza(1247596300)) {
                dataRoot.SetEndBrush(parser.ReadBrush());
            } else if (tag == StringTable.cgza(1247596287)) {
                // Every repeated pen child is consumed, but only the first non-null node is kept;
                // for example, children that parse to null, A and B leave the end pen as A.
                while (list.aaux(StringTable.cgza(1247596287))) {
                    ColorSource endSource = ShapeNodeReader.ParseNode(list, context);
                    if (dataRoot.GetEndPen() == null && endSource != null) {
                        dataRoot.SetEndPen(endSource);
                    }
                }
            } else if (tag == StringTable.cgza(1247596268)) {
                // The start pen follows the same first-non-null rule.
                while (list.aaux(StringTable.cgza(1247596268))) {
                    ColorSource startSource = ShapeNodeReader.ParseNode(list, context);
                    if (dataRoot.GetStartPen() == null && startSource != null) {
                        dataRoot.SetStartPen(startSource);
                    }
                }
            } else if (tag == StringTable.cgza(1247603485)) {
                dataRoot.aybg(ExtensionFactory.empw(loader));
            } else {
                ParserBase2.csnv(list);
            }
        }
        return dataRoot;
    }

    /// <summary>
    /// Wrap and anchor values both go through bqlf, and so does a shadow read from a child tag; the
    /// child loop ends at the same tag that ParseStyles matched for fill.
    /// </summary>
    private void ReadFill(FillTarget textStyle)
    {
        while (this.reader.aavb()) {
            string elementTag = this.reader.aavj();
            if (elementTag == StringTable.cgza(1247079222)) {
                textStyle.bqlf(DrawingEnumConverter.ParseShapeWrap(this.reader.aavm()));
            } else if (elementTag == StringTable.cgza(1247596243)) {
                textStyle.bqlf(DrawingEnumConverter.ParseShapeAnchor(this.reader.aavm()));
            } else {
                ParserBase2.csnx(this.reader);
            }
        }
        this.reader.aava();
        while (this.reader.aaux(StringTable.cgza(1247596371))) {
            if (this.reader.aavj() == StringTable.cgza(1247597079)) {
                textStyle.bqlf(this.ReadShadow());
            } else {
                ParserBase2.csnv(this.reader);
            }
        }
    }

    /// <summary>
    /// Fills the target in place: angle, gradient and scale come from the aavb pass, and the effect
    /// comes from a child tag. The scale conversion needs the LoadContext.
    /// </summary>
    private void ReadTransform(GraphicTransform elementFormat)
    {
        while (this.reader.aavb()) {
            string elementTag = this.reader.aavj();
            if (elementTag == StringTable.cgza(1247596233)) {
                elementFormat.SetMatrix(new AngleValue(this.reader.aavq()));
            } else if (elementTag == StringTable.cgza(1247248637)) {
                elementFormat.SetBrush(DrawingEnumConverter.ParseShapeGradient(this.reader.aavm()));
            } else if (elementTag == StringTable.cgza(1247596231)) {
                elementFormat.SetScale(AngleConverter.bjrd(this.reader.aavm(), this.context));
            } else {
                ParserBase2.csnx(this.reader);
            }
        }
        this.reader.aava();
        while (this.reader.aaux(StringTable.cgza(1247596384))) {
            if (this.reader.aavj() == StringTable.cgza(1247597079)) {
                elementFormat.SetEffect(this.ReadShadow());
            } else {
                ParserBase2.csnv(this.reader);
            }
        }
    }

    /// <summary>
    /// Collects a position, two extents read through ReadExtent under different tags, and any
    /// extension data, until the region element ends.
    /// </summary>
    private wuq ReadRegion()
    {
        wuq region = new wuq();
        while (this.reader.aaux(StringTable.cgza(1247596407))) {
            string elementTag = this.reader.aavj();
            if (elementTag == StringTable.cgza(1247596586)) {
                region.ewkx(this.ReadPosition());
            } else if (elementTag == StringTable.cgza(1247158464)) {
                region.ewky(this.ReadExtent());
            } else if (elementTag == StringTable.cgza(1247596220)) {
                region.ewkz(this.ReadExtent());
            } else if (elementTag == StringTable.cgza(1247603485)) {
                region.aybg(ExtensionFactory.empw(this.loader));
            } else {
                ParserBase2.csnv(this.reader);
            }
        }
        return region;
    }

    /// <summary>
    /// Reads two numbers with 76200.0 as the default argument and a picture setting with an
    /// empty-string default. acbt is called twice, first with a number and then with the converted
    /// picture value.
    /// </summary>
    private Brush2 ReadBrush()
    {
        Brush2 brush = new Brush2();
        brush.acbu(this.reader.aaux(StringTable.cgza(1247022073), 76200.0));
        brush.acbt(this.reader.aaux(StringTable.cgza(1247024233), 76200.0));
        brush.acbt(DrawingEnumConverter.ParseShapePicture(this.reader.aaux(StringTable.cgza(1247248637), string.Empty)));
        return brush;
    }

    /// <summary>
    /// Each of the three angles uses 0.0 as its default argument.
    /// </summary>
    private ShadowSet ReadShadow()
    {
        ShadowSet shadow = new ShadowSet();
        shadow.aums(new AngleValue(this.reader.aaux(StringTable.cgza(1247596203), 0.0)));
        shadow.aumt(new AngleValue(this.reader.aaux(StringTable.cgza(1247596193), 0.0)));
        shadow.aumu(new AngleValue(this.reader.aaux(StringTable.cgza(1247158431), 0.0)));
        return shadow;
    }

    /// <summary>
    /// Starts from default(ColorValue2) and sets three components through ckgl, ckgm and ckgn, each
    /// read with the LoadContext and a 0.0 default; ReadExtent has the same shape with different
    /// tag names.
    /// </summary>
    private ColorValue2 ReadPosition()
    {
        ColorValue2 lPos = default(ColorValue2);
        lPos.ckgl(this.reader.dame(StringTable.cgza(1247031777), 0.0, this.context));
        lPos.ckgm(this.reader.dame(StringTable.cgza(1247022065), 0.0, this.context));
        lPos.ckgn(this.reader.dame(StringTable.cgza(1247022057), 0.0, this.context));
        return lPos;
    }

    private ColorValue2 ReadExtent()
    {
        ColorValue2 lPos = default(ColorValue2);
        lPos.ckgl(this.reader.dame(StringTable.cgza(1247596191), 0.0, this.context));
        lPos.ckgm(this.reader.dame(StringTable.cgza(1247596182), 0.0, this.context));
        lPos.ckgn(this.reader.dame(StringTable.cgza(1247006522), 0.0, this.context));
        return lPos;
    }
}
