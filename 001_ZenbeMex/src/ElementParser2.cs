/*
 * Builds color objects and their lists of child adjustments from elements read through a
 * ReaderBase2 cursor. ParseNode scans the children of the current element and hands each of six
 * recognized element names to CreateAndParse. CreateAndParse binds a short-lived parser instance
 * to the reader and state, and ParseColor picks one of six builders by local name. Each builder
 * reads its own attributes first and then calls ReadChildren, whose loop moves the reader into the
 * element's children. The shared state is passed only to NumberFormatter2.ParseValue for numeric
 * attributes, and any element whose name is not recognized is skipped rather than rejected.
 */
using System.Collections.Generic;

internal sealed class ElementParser2 : ReaderBase
{
    /// <summary>
    /// Cursor shared with every caller. Each parse step moves it, so the order of calls below
    /// decides which element and attributes are seen.
    /// </summary>
    private readonly ReaderBase2 reader;
    /// <summary>
    /// Passed unchanged to NumberFormatter2.ParseValue whenever a string attribute becomes a
    /// numeric value.
    /// </summary>
    private readonly ParseState3 state;

    /// <summary>
    /// Private, so instances exist only inside CreateAndParse and ParseChildren, each living for a
    /// single element.
    /// </summary>
    private ElementParser2(ReaderBase2 reader, ParseState3 state)
    {
        this.reader = reader;
        this.state = state;
    }

    /// <summary>
    /// Returns the last non-null color among the recognized children and discards earlier ones. For
    /// example, with two recognized children it returns the second, and with none it returns null.
    /// </summary>
    public static ColorConverter4 ParseNode(ReaderBase2 reader, ParseState3 state)
    {
        // The parent's name is captured before the loop so the loop can tell when the reader has
        // left this element.
        string parentName = reader.GetLocalName();
        ColorConverter4 result = null;
        while (reader.IsReadingElementsFurther(parentName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076326233) || name == StringTable2.Lookup(-2076326190) || name == StringTable2.Lookup(-2076326196) || name == StringTable2.Lookup(-2076326148) || name == StringTable2.Lookup(-2076326163) || name == StringTable2.Lookup(-2076313313))
            {
                ColorConverter4 color = CreateAndParse(reader, state);
                if (color != null)
                    result = color;
            }
            else
            {
                ReaderBase.SkipUnencounteredElement(reader);
            }
        }

        return result;
    }

    /// <summary>
    /// Both static entry points wrap the same reader and state, so the parse continues from
    /// wherever the caller left the cursor.
    /// </summary>
    public static ColorConverter4 CreateAndParse(ReaderBase2 reader, ParseState3 state)
    {
        ElementParser2 parser = new ElementParser2(reader, state);
        return parser.ParseColor();
    }

    private ColorConverter4 ParseColor()
    {
        // The names are tested in the same order as ParseNode's filter. The final skip-and-null
        // path is reached only when CreateAndParse is called on an element that is not one of the
        // six.
        string name = reader.GetLocalName();
        if (name == StringTable2.Lookup(-2076326233))
            return ParseTable2();
        if (name == StringTable2.Lookup(-2076326190))
            return ParseStringLiteral();
        if (name == StringTable2.Lookup(-2076326196))
            return ParseThemeColor();
        if (name == StringTable2.Lookup(-2076326148))
            return ParseRgbColor();
        if (name == StringTable2.Lookup(-2076326163))
            return this.ParseLinkNode();
        if (name == StringTable2.Lookup(-2076313313))
            return this.ParseDocument5();

        ReaderBase.SkipUnencounteredElement(reader);
        return null;
    }

    /// <summary>
    /// The main value and the second attribute both default to an empty string when missing.
    /// </summary>
    private ColorConverter4 ParseDocument5()
    {
        Document5 color = new Document5();
        color.SetValue(reader.ReadAttribute(string.Empty));
        color.SetLastValue(reader.GetAttribute(StringTable2.Lookup(-2076313334), string.Empty));
        color.SetTransforms(ReadChildren());
        return color;
    }

    /// <summary>
    /// Entry point for callers that need only the child list, without a color object.
    /// </summary>
    internal static List<IParagraphLayout> ParseChildren(ReaderBase2 reader, ParseState3 state)
    {
        ElementParser2 parser = new ElementParser2(reader, state);
        return parser.ReadChildren();
    }

    /// <summary>
    /// Each recognized child adds one entry in document order and unrecognized children are
    /// skipped, so an element with no children gives an empty list, never null. Most entries carry
    /// a value read by ReadAdjuster. Five are added with no attribute read, and two take an angle.
    /// </summary>
    private List<IParagraphLayout> ReadChildren()
    {
        List<IParagraphLayout> result = new List<IParagraphLayout>();
        string parentName = reader.GetLocalName();
        while (reader.IsReadingElementsFurther(parentName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076800875))
                result.Add(ReadAdjuster(new InvertibleAlphaBrush()));
            else if (name == StringTable2.Lookup(-2076800895))
                result.Add(ReadAdjuster(new ImageNode2()));
            else if (name == StringTable2.Lookup(-2076800846))
                result.Add(ReadAdjuster(new ShadeBrush()));
            else if (name == StringTable2.Lookup(-2076900827))
                result.Add(ReadAdjuster(new BoldText()));
            else if (name == StringTable2.Lookup(-2076800861))
                result.Add(ReadAdjuster(new Hyperlink3()));
            else if (name == StringTable2.Lookup(-2076800803))
                result.Add(ReadAdjuster(new AdjustableValueRule()));
            else if (name == StringTable2.Lookup(-2076313291))
                result.Add(new LineBreakNode());
            else if (name == StringTable2.Lookup(-2077026932))
                result.Add(new PageBreak2());
            else if (name == StringTable2.Lookup(-2076899787))
                result.Add(new GrayscaleFilter());
            else if (name == StringTable2.Lookup(-2076899806))
                result.Add(ReadAdjuster(new ScaleTransform3()));
            else if (name == StringTable2.Lookup(-2076800201))
                result.Add(ReadAdjuster(new Figure()));
            else if (name == StringTable2.Lookup(-2076800224))
                result.Add(ReadAdjuster(new OffsetFormat()));
            else if (name == StringTable2.Lookup(-2076313310))
                this.AddRotatingBrush(result);
            else if (name == StringTable2.Lookup(-2076800135))
                result.Add(ReadAdjuster(new Footnote2()));
            else if (name == StringTable2.Lookup(-2076313258))
                this.AddSpacer(result);
            else if (name == StringTable2.Lookup(-2076313256))
                result.Add(new InvertColorFilter());
            else if (name == StringTable2.Lookup(-2076313340))
                result.Add(new TabNode());
            else if (name == StringTable2.Lookup(-2076800070))
                result.Add(ReadAdjuster(new DefaultTransformer()));
            else if (name == StringTable2.Lookup(-2076800080))
                result.Add(ReadAdjuster(new ScaleTransform2()));
            else if (name == StringTable2.Lookup(-2076800093))
                result.Add(ReadAdjuster(new OffsetDescriptor()));
            else if (name == StringTable2.Lookup(-2076885536))
                result.Add(ReadAdjuster(new IndentNode()));
            else if (name == StringTable2.Lookup(-2076800034))
                result.Add(ReadAdjuster(new UnitScale()));
            else if (name == StringTable2.Lookup(-2076800055))
                result.Add(ReadAdjuster(new OffsetCalculator()));
            else if (name == StringTable2.Lookup(-2076800060))
                result.Add(ReadAdjuster(new HtmlWriterVisitor()));
            else if (name == StringTable2.Lookup(-2076800014))
                result.Add(ReadAdjuster(new ScaleTransform()));
            else if (name == StringTable2.Lookup(-2076800019))
                result.Add(ReadAdjuster(new DurationRule()));
            else if (name == StringTable2.Lookup(-2076800488))
                result.Add(ReadAdjuster(new EasingCurve()));
            else if (name == StringTable2.Lookup(-2076800492))
                result.Add(ReadAdjuster(new SubtitleNode()));
            else
                ReaderBase.SkipUnencounteredElement(reader);
        }

        return result;
    }

    /// <summary>
    /// Reads the element's unnamed attribute as a string, empty if missing, and parses it with the
    /// shared state. It returns the same instance so the call can sit inside result.Add.
    /// </summary>
    private AdjusterBase ReadAdjuster(AdjusterBase adjuster)
    {
        adjuster.SetValue(NumberFormatter2.ParseValue(reader.ReadAttribute(string.Empty), state));
        return adjuster;
    }

    /// <summary>
    /// The attribute is read as a double defaulting to 0 and wrapped in an Angle, so a missing
    /// value means an angle of 0.
    /// </summary>
    private void AddSpacer(IList<IParagraphLayout> list)
    {
        Spacer spacer = new Spacer();
        spacer.SetAngle(new Angle(reader.ReadAttribute(0d)));
        list.Add(spacer);
    }

    /// <summary>
    /// Reads its rotation the same way AddSpacer reads its angle, with 0 when the attribute is
    /// absent.
    /// </summary>
    private void AddRotatingBrush(IList<IParagraphLayout> list)
    {
        RotatingBrush brush = new RotatingBrush();
        brush.SetRotation(new Angle(reader.ReadAttribute(0d)));
        list.Add(brush);
    }

    private ColorConverter4 ParseLinkNode()
    {
        LinkNode color = new LinkNode();
        color.SetValue(reader.ReadAttribute(string.Empty));
        // The cast uses the overload that takes a null default, so a missing attribute leaves null
        // here, unlike the empty string in ParseDocument5. A reader that is not an
        // XmlReaderWrapper throws InvalidCastException.
        color.SetLastValue(((XmlReaderWrapper)reader).GetAttribute(StringTable2.Lookup(-2076313279), (string)null));
        color.SetTransforms(ReadChildren());
        return color;
    }

    private ColorConverter4 ParseRgbColor()
    {
        RgbColor color = new RgbColor();
        // Three attributes are each read with an empty default, then parsed with the shared state,
        // and set in blue, green, red order.
        color.SetBlue(NumberFormatter2.ParseValue(reader.GetAttribute(StringTable2.Lookup(-2076887506), string.Empty), state));
        color.SetGreen(NumberFormatter2.ParseValue(reader.GetAttribute(StringTable2.Lookup(-2076847122), string.Empty), state));
        color.SetRed(NumberFormatter2.ParseValue(reader.GetAttribute(StringTable2.Lookup(-2076873746), string.Empty), state));
        color.SetTransforms(ReadChildren());
        return color;
    }

    private ColorConverter4 ParseThemeColor()
    {
        // One reserved value produces a WrappedNode2 that carries only child transforms and no
        // theme color. Any other value goes to ThemeColorConverter.
        string value = reader.ReadAttribute(string.Empty);
        if (value == StringTable2.Lookup(-2076799923))
        {
            WrappedNode2 placeholder = new WrappedNode2();
            placeholder.SetTransforms(ReadChildren());
            return placeholder;
        }

        TextSpan2 color = new TextSpan2();
        color.SetThemeColor(ThemeColorConverter.ParseThemeColor(value));
        color.SetTransforms(ReadChildren());
        return color;
    }

    private ColorConverter4 ParseStringLiteral()
    {
        StringLiteralExpression color = new StringLiteralExpression();
        color.SetValue(reader.ReadAttribute(string.Empty));
        color.SetTransforms(ReadChildren());
        return color;
    }

    private ColorConverter4 ParseTable2()
    {
        Table2 color = new Table2();
        // Hue comes from an integer attribute defaulting to 0, while luminance and saturation are
        // string attributes parsed through NumberFormatter2.
        color.SetHue(new Angle(reader.GetAttributeInt(StringTable2.Lookup(-2076313310), 0)));
        color.SetLuminance(NumberFormatter2.ParseValue(reader.GetAttribute(StringTable2.Lookup(-2076800070), string.Empty), state));
        color.SetSaturation(NumberFormatter2.ParseValue(reader.GetAttribute(StringTable2.Lookup(-2076800060), string.Empty), state));
        color.SetTransforms(ReadChildren());
        return color;
    }
}
