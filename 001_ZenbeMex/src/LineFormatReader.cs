/// <summary>
/// Builds a ShapeLineFormat from the element the loader's token reader is positioned on. Read
/// returns null unless the element name is one of four accepted names. Otherwise it reads
/// attributes first (width, compound style, cap, alignment), then child elements that set fill,
/// dash, arrows, join style and a tag. Reader and Context fetch from the loader on every call, so
/// they always reflect its current state.
/// </summary>
internal sealed class LineFormatReader : ParserBase2
{
    private readonly DocumentLoader5 loader;

    private LineFormatReader(DocumentLoader5 loader)
    {
        this.loader = loader;
    }

    internal static ShapeLineFormat Read(DocumentLoader5 loader)
    {
        LineFormatReader reader = new LineFormatReader(loader);

        string text = loader.CurrentContext().aavj();
        if (text != StringTable.cgza(1247604692) && text != StringTable.cgza(1247594509) && text != StringTable.cgza(1247596531)
            && text != StringTable.cgza(1247595162))
        {
            return null;
        }

        ShapeLineFormat format = new ShapeLineFormat();

        // Attributes are read while the reader is still on the line element itself, before
        // ReadChildren moves it on to the children.
        reader.ReadAttributes(format);
        reader.ReadChildren(format);

        return format;
    }

    private void ReadChildren(ShapeLineFormat format)
    {
        // Chooses the fill factory: aojd when the element has the second accepted name, aojb for
        // the other three.
        bool useAlternateFill = StringTable.cgza(1247594509) == Reader().aavj();
        // The name is captured before the loop because aavj reports each child's name once the
        // loop advances.
        string elementName = Reader().aavj();

        while (Reader().aaux(elementName))
        {
            string text = Reader().aavj();

            // Any of these four fill element names hands parsing to the factory chosen above.
            if (text == StringTable.cgza(1247602755) || text == StringTable.cgza(1247602748)
                || text == StringTable.cgza(1247602697) || text == StringTable.cgza(1247602692))
            {
                format.Format(useAlternateFill ? ChildFactory.aojd(loader) : ChildFactory.aojb(loader));
                continue;
            }

            if (text == StringTable.cgza(1247596521))
            {
                format.DashFormat(ReadPresetDash());
                continue;
            }

            if (text == StringTable.cgza(1247596506))
            {
                format.DashFormat(ReadCustomDash());
                continue;
            }

            if (text == StringTable.cgza(1247596491))
            {
                format.StartArrow(new ArrowHead());
                // The arrow just stored is read back and cast, so ArrowHead and ArrowTail must
                // derive from ArrowStyle or the cast throws.
                this.ReadArrow((ArrowStyle)format.StartArrow());
                continue;
            }

            if (text == StringTable.cgza(1247596485))
            {
                format.EndArrow(new ArrowTail());
                this.ReadArrow((ArrowStyle)format.EndArrow());
                continue;
            }

            if (text == StringTable.cgza(1247208841))
            {
                format.RawJoinStyle(ZenbeMex.Drawing.JoinStyle.Bevel);
                continue;
            }

            if (text == StringTable.cgza(1247207845))
            {
                ReadMiter(format);
                continue;
            }

            if (text == StringTable.cgza(1247208866))
            {
                format.RawJoinStyle(ZenbeMex.Drawing.JoinStyle.Round);
                continue;
            }

            if (text == StringTable.cgza(1247603485))
            {
                format.Tag(ExtensionFactory.empw(loader));
                continue;
            }

            // Children that match none of the names above are handed to ParserBase2.csnv instead
            // of being read.
            ParserBase2.csnv(Reader());
        }
    }

    private void ReadMiter(ShapeLineFormat format)
    {
        format.RawJoinStyle(ZenbeMex.Drawing.JoinStyle.Miter);
        // A miter join also carries a limit attribute; when it is absent, the empty default string
        // goes to bjrd together with the load context.
        format.MiterLimit(AngleConverter.bjrd(Reader().aaux(StringTable.cgza(1247596471), string.Empty), Context()));
    }

    private void ReadArrow(ArrowStyle arrow)
    {
        // Length, type and width come from three attributes, and each missing one reaches its
        // parser as an empty string.
        arrow.SetArrowLength(ReadArrowLength(StringTable.cgza(1247596461)));
        arrow.SetArrowType(ReadArrowType());
        arrow.SetArrowWidth(ReadArrowWidth(StringTable.cgza(1247022073)));
    }

    private ZenbeMex.Drawing.ArrowLength ReadArrowLength(string attributeName)
    {
        return DrawingEnumConverter.ParseArrowLength(Reader().aaux(attributeName, string.Empty));
    }

    private ZenbeMex.Drawing.ArrowWidth ReadArrowWidth(string attributeName)
    {
        return DrawingEnumConverter.ParseArrowWidth(Reader().aaux(attributeName, string.Empty));
    }

    private ZenbeMex.Drawing.ArrowType ReadArrowType()
    {
        return DrawingEnumConverter.ParseArrowType(Reader().aaux(StringTable.cgza(1247136171), string.Empty));
    }

    private DashFormat ReadPresetDash()
    {
        DashStyleStroke stroke = new DashStyleStroke();

        string value = Reader().dame(StringTable.cgza(1247257348));

        stroke.SetDashStyle(DrawingEnumConverter.ParseDashStyleCode(value));

        return stroke;
    }

    private DashFormat ReadCustomDash()
    {
        PathList2 stops = new PathList2();

        // Collects every stop child of the custom dash element in document order, and sends other
        // children to csnv.
        while (Reader().aaux(StringTable.cgza(1247596506)))
        {
            if (Reader().aavj() == StringTable.cgza(1247596443))
            {
                stops.ejfo().Add(ReadDashStop());
                continue;
            }

            ParserBase2.csnv(Reader());
        }

        return stops;
    }

    private SizeValue ReadDashStop()
    {
        SizeValue stop = new SizeValue();

        stop.Width(AngleConverter.bjrd(Reader().aaux(StringTable.cgza(1247024257), string.Empty), Context()));
        stop.Height(AngleConverter.bjrd(Reader().aaux(StringTable.cgza(1247158665), string.Empty), Context()));

        return stop;
    }

    private void ReadAttributes(ShapeLineFormat format)
    {
        ReadWidth(format);
        ReadCompound(format);
        ReadCap(format);
        ReadAlignment(format);
    }

    private void ReadAlignment(ShapeLineFormat format)
    {
        string text = Reader().aaux(StringTable.cgza(1247250627), string.Empty);
        // The format changes only when StringHelper.dwlf returns true for the text, which is the
        // empty default when the attribute is absent. CenterAligned is true for one specific value
        // and false for any other accepted one.
        if (StringHelper.dwlf(text))
        {
            format.CenterAligned(StringTable.cgza(1247139157) == text);
        }
    }

    private void ReadCap(ShapeLineFormat format)
    {
        string text = Reader().aaux(StringTable.cgza(1247596434), string.Empty);
        if (StringHelper.dwlf(text))
        {
            format.EndCap(DrawingEnumConverter.ParseLineEndCap(text));
        }
    }

    private void ReadCompound(ShapeLineFormat format)
    {
        string text = Reader().aaux(StringTable.cgza(1247596424), string.Empty);
        if (StringHelper.dwlf(text))
        {
            format.RawLineStyle(DrawingEnumConverter.ParseLineStyle(text));
        }
    }

    private void ReadWidth(ShapeLineFormat format)
    {
        // NaN marks a missing attribute and is tested with IsNaN because NaN never compares equal
        // to itself, so RawWidth is left untouched when the attribute is absent.
        double width = Reader().aaux(StringTable.cgza(1247022073), double.NaN);
        if (!double.IsNaN(width))
        {
            format.RawWidth(width);
        }
    }

    private TokenReader3 Reader()
    {
        return loader.CurrentContext();
    }

    private LoadContext Context()
    {
        return loader.dawv();
    }
}
