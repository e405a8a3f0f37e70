/// <summary>
/// Turns one element from a ReaderBase2 into a ContourItem. Parse first checks the element name.
/// ParseContent then reads a scheme attribute, a width, a height and two boolean attributes, and
/// converts each child element into a segment, appended in document order. The Read helpers share
/// the reader, and each walks only its own children through ReadNextChild. The optional ParseState3
/// is notified whenever a coordinate or arc length string is a decimal number. Unrecognized
/// attributes and elements are skipped rather than rejected.
/// </summary>
internal sealed class ContentParser : ReaderBase
{
    /// <summary>
    /// Filled during ParseContent and returned by Parse; each parser instance handles exactly one
    /// element.
    /// </summary>
    private readonly ContourItem result;
    private readonly ReaderBase2 reader;
    private readonly ParseState3 state;
    private ContentParser(ReaderBase2 reader, ParseState3 state)
    {
        this.reader = reader;
        this.state = state;
        result = new ContourItem();
    }
    internal static ContourItem Parse(ReaderBase2 reader, ParseState3 state)
    {
        // On a different element name, Parse returns null and creates no parser.
        if (reader.GetLocalName() != StringTable2.Lookup(-2076937315))
        {
            return null;
        }
        ContentParser parser = new ContentParser(reader, state);
        parser.ParseContent();
        return parser.result;
    }
    private void ParseContent()
    {
        // The scheme is read before the attribute loop, and an absent attribute reaches
        // ParseFontScheme as string.Empty.
        result.SetScheme(ReadScheme());
        string name;
        // Each pass either stores one recognized attribute or skips it, so unknown attributes are
        // passed over rather than treated as errors.
        while (reader.HasAttributes())
        {
            name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076887050))
            {
                result.SetWidth(reader.ValueDouble());
            }
            else if (name == StringTable2.Lookup(-2076887482))
            {
                result.SetHeight(reader.ValueDouble());
            }
            else if (name == StringTable2.Lookup(-2076718708))
            {
                result.SetStroked(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076794431))
            {
                result.SetExtrusionOk(reader.ValueBool());
            }
            else
            {
                ReaderBase.SkipAttribute(reader);
            }
        }
        // Segments are added in the order their children appear, so the order of the contour
        // follows the markup. Unknown children are skipped whole.
        while (reader.ReadNextChild(StringTable2.Lookup(-2076937315)))
        {
            name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076794377))
            {
                result.AddSegment(CreateClose());
            }
            else if (name == StringTable2.Lookup(-2076794397))
            {
                result.AddSegment(ReadEffect());
            }
            else if (name == StringTable2.Lookup(-2076794856))
            {
                result.AddSegment(ReadPainter());
            }
            else if (name == StringTable2.Lookup(-2076794869))
            {
                result.AddSegment(ReadArc());
            }
            else if (name == StringTable2.Lookup(-2076794873))
            {
                result.AddSegment(ReadThreePointSegment());
            }
            else if (name == StringTable2.Lookup(-2076794826))
            {
                result.AddSegment(ReadTwoPointSegment());
            }
            else
            {
                ReaderBase.SkipElement(reader);
            }
        }
    }
    private FontScheme ReadScheme()
    {
        return DrawingEnumMaps.ParseFontScheme(reader.GetAttribute(StringTable2.Lookup(-2076715305), string.Empty));
    }
    private IChainable2 ReadTwoPointSegment()
    {
        // Up to two point children fill the array in order. Extra points and other elements are
        // skipped, and a missing point leaves its slot at the default value.
        Matrix2[] points = new Matrix2[2];
        int count = 0;
        while (reader.ReadNextChild(StringTable2.Lookup(-2076794826)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076874063))
            {
                if (count < points.Length)
                {
                    points[count] = ReadPoint();
                    count++;
                }
                else
                {
                    ReaderBase.SkipElement(reader);
                }
            }
            else
            {
                ReaderBase.SkipElement(reader);
            }
        }
        return new QuadraticSegment(points);
    }
    private IChainable2 ReadThreePointSegment()
    {
        // Works like ReadTwoPointSegment but with three slots, and builds a CurveSegment.
        Matrix2[] points = new Matrix2[3];
        int count = 0;
        while (reader.ReadNextChild(StringTable2.Lookup(-2076794873)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076874063))
            {
                if (count < points.Length)
                {
                    points[count] = ReadPoint();
                    count++;
                }
                else
                {
                    ReaderBase.SkipElement(reader);
                }
            }
            else
            {
                ReaderBase.SkipElement(reader);
            }
        }
        return new CurveSegment(points);
    }
    private IChainable2 ReadArc()
    {
        ArcConnector arc = new ArcConnector();
        string startValue = reader.GetAttribute(StringTable2.Lookup(-2076791244), string.Empty);
        // Only the two length attributes are checked for decimal numbers; the two anchor
        // attributes go straight into Formula objects.
        this.CheckValue(startValue);
        arc.StartLength(new EdgeLength(startValue));
        string endValue = reader.GetAttribute(StringTable2.Lookup(-2076791261), string.Empty);
        this.CheckValue(endValue);
        arc.EndLength(new EdgeLength(endValue));
        arc.StartAnchor(new Formula(reader.GetAttribute(StringTable2.Lookup(-2076791206), string.Empty)));
        arc.EndAnchor(new Formula(reader.GetAttribute(StringTable2.Lookup(-2076791210), string.Empty)));
        return arc;
    }
    private void CheckValue(string value)
    {
        // A null state turns the counting off, so parsing also works without a ParseState3.
        if (state != null && ReaderBase2.IsDecimalNumber(value))
        {
            state.RegisterNumericValue();
        }
    }
    private static IChainable2 CreateClose()
    {
        return new CloseSegment();
    }
    private IChainable2 ReadEffect()
    {
        ShapeEffect effect = new ShapeEffect();
        while (reader.ReadNextChild(StringTable2.Lookup(-2076794397)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076874063))
            {
                // Each point child overwrites the transform, so when there are several points the
                // last one wins.
                effect.SetTransform(ReadPoint());
            }
            else
            {
                ReaderBase.SkipElement(reader);
            }
        }
        return effect;
    }
    private Matrix2 ReadPoint()
    {
        // Enforces the precondition that the reader sits on a point element before the coordinates
        // are read.
        if (reader.GetLocalName() != StringTable2.Lookup(-2076874063))
        {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076794842));
        }
        string xValue = reader.GetAttribute(StringTable2.Lookup(-2076896511), string.Empty);
        this.CheckValue(xValue);
        string yValue = reader.GetAttribute(StringTable2.Lookup(-2076887426), string.Empty);
        this.CheckValue(yValue);
        // Both coordinates stay strings, and an absent attribute becomes string.Empty.
        return new Matrix2(xValue, yValue);
    }
    private IChainable2 ReadPainter()
    {
        ElementPainter painter = new ElementPainter();
        while (reader.ReadNextChild(StringTable2.Lookup(-2076794856)))
        {
            // Elements before the first point are skipped. The painter takes only that first point
            // and is returned at once. With no point child it is returned unpainted.
            if (reader.GetLocalName() == StringTable2.Lookup(-2076874063))
            {
                painter.Paint(ReadPoint());
                return painter;
            }
            ReaderBase.SkipElement(reader);
        }
        return painter;
    }
}
