/// <summary>
/// Builds an item collection from the current element of a shared reader: its attributes are read
/// first, and then each child element is turned into a typed object by name. ParseSection loops
/// over the children and hands each one to ParseElement. ParseElement creates a short-lived parser
/// for that node and picks one of eight per-kind methods by the child's local name. Every parser
/// reads through the same reader cursor that the node owns, so each call advances a position the
/// caller keeps using. The attribute-driven parsers call MoveToElement after their attribute loop,
/// and only then let ChildParser read the children.
/// </summary>
internal sealed class SectionParser : DrawingMlHelper
{
    /// <summary>
    /// All reading goes through this node's reader and compatibility fixer. The parser holds no
    /// position of its own; the node's reader carries it.
    /// </summary>
    private readonly FieldNode3 node;

    private SectionParser(FieldNode3 node)
    {
        this.node = node;
    }

    /// <summary>
    /// The two flags only go to the collection's constructor. The result is never null. An element
    /// with no attributes and no children yields an empty collection.
    /// </summary>
    internal static ItemCollection3 ParseSection(FieldNode3 node, bool first, bool second)
    {
        ItemCollection3 items = new ItemCollection3(first, second);
        WordsFieldReader reader = node.GetReader();
        // The name is captured before the attribute loop moves the reader. Once the reader sits on
        // an attribute, GetLocalName returns that attribute's name, which MoveToNextChild could
        // not use to find where this element's children end.
        string elementName = reader.GetLocalName();

        // An unrecognised attribute only adds a warning, and the loop carries on. The two known
        // attributes are added in the order they appear.
        while (reader.MoveToNextAttribute())
        {
            string attributeName = reader.GetLocalName();

            if (attributeName == StringTable.GetString(1247144043))
            {
                items.Add(reader.GetValue());
            }
            else if (attributeName == StringTable.GetString(1247136171))
            {
                items.Add(TextConverter.ConvertValue(reader.GetValue()));
            }
            else
            {
                DrawingMlHelper.AddUnexpectedWarning(reader);
            }
        }

        // ParseElement returns null for a child it does not recognise. Such children are left out
        // rather than added as null entries.
        while (reader.MoveToNextChild(elementName))
        {
            AbstractElement element = ParseElement(node);

            if (element != null)
            {
                items.Add(element);
            }
        }

        return items;
    }

    /// <summary>
    /// Names are tested in a fixed order, and the first match wins. Two different names both lead
    /// to ParseOuterShadow. A name that matches nothing gets a warning and a null result.
    /// </summary>
    internal static AbstractElement ParseElement(FieldNode3 node)
    {
        SectionParser parser = new SectionParser(node);
        string name = node.GetReader().GetLocalName();

        if (name == StringTable.GetString(1247597752))
        {
            return parser.ParseBlur();
        }

        if (name == StringTable.GetString(1247597661))
        {
            return parser.ParseFillOverlay();
        }

        if (name == StringTable.GetString(1247252719))
        {
            return parser.ParseGlow();
        }

        if (name == StringTable.GetString(1247596173))
        {
            return parser.ParseInnerShadow();
        }

        if (name == StringTable.GetString(1247596157) || name == StringTable.GetString(1246911448))
        {
            return parser.ParseOuterShadow();
        }

        if (name == StringTable.GetString(1247596141))
        {
            return parser.ParsePresetShadow();
        }

        if (name == StringTable.GetString(1247596126))
        {
            return parser.ParseReflection();
        }

        if (name == StringTable.GetString(1247252509))
        {
            return parser.ParseSoftEdge();
        }

        // Unmatched elements go through FinishUnexpectedWarning, while the attribute loops use
        // AddUnexpectedWarning for unmatched attributes.
        DrawingMlHelper.FinishUnexpectedWarning(node.GetReader());
        return null;
    }

    private ValueList ParseBlur()
    {
        ValueList d = new ValueList();
        // A missing attribute defaults to 0. The int cast truncates the fraction before point
        // conversion, so 12.7 is converted as 12. The second entry defaults to true when its
        // attribute is absent.
        d.Add((double)PointConverter.ToPoints((int)Reader().GetAttribute(StringTable.GetString(1247136448), 0d)));
        d.Add(Reader().GetAttribute(StringTable.GetString(1247597597), true));
        return d;
    }

    private StringList ParseFillOverlay()
    {
        StringList d = new StringList();
        // A missing attribute passes an empty string to ConvertList rather than null.
        d.Add(TextConverter.ConvertList(Reader().GetAttribute(StringTable.GetString(1247597625), string.Empty)));

        // Walks the children of this element. Six names are read through NameReader, and anything
        // else gets a warning and is skipped.
        while (Reader().MoveToNextChild(StringTable.GetString(1247597661)))
        {
            string e = Reader().GetLocalName();

            if (e == StringTable.GetString(1247602770) || e == StringTable.GetString(1247602755) || e == StringTable.GetString(1247602733) || e == StringTable.GetString(1247602748) || e == StringTable.GetString(1247602697) || e == StringTable.GetString(1247602692))
            {
                d.Add(NameReader.Read(node));
            }
            else
            {
                DrawingMlHelper.FinishUnexpectedWarning(Reader());
            }
        }

        return d;
    }

    private ScalarElement ParseGlow()
    {
        ScalarElement d = new ScalarElement();
        // The radius has its sign dropped and is capped at 1.905e6, so -2e6 becomes 1.905e6 and
        // 5e5 stays 5e5.
        d.SetRadius(ClampMagnitude(Reader().GetAttribute(StringTable.GetString(1247136448), 0d), 1.905e+06));
        // The reader is returned to the element before ChildParser runs, so the child parse starts
        // from the element and not from an attribute.
        Reader().MoveToElement();
        d.SetCachedLayout(ChildParser.Parse(Reader(), Fixer()));
        return d;
    }

    private AbstractElement ParseInnerShadow()
    {
        ShadowFormat d = new ShadowFormat();

        while (Reader().MoveToNextAttribute())
        {
            string e = Reader().GetLocalName();

            if (e == StringTable.GetString(1247596109))
            {
                d.DistanceX(ClampMagnitude(Reader().GetDoubleValue(), 1.27e+06));
            }
            else if (e == StringTable.GetString(1247257091))
            {
                // This attribute is capped at 2.54e6, twice the 1.27e6 limit used on the attribute
                // before it.
                d.DistanceY(ClampMagnitude(Reader().GetDoubleValue(), 2.54e+06));
            }
            else if (e == StringTable.GetString(1247079222))
            {
                d.DistanceX(new LiteralValue(Reader().GetDoubleValue()));
            }
            else
            {
                DrawingMlHelper.AddUnexpectedWarning(Reader());
            }
        }

        Reader().MoveToElement();
        d.SetCachedLayout(ChildParser.Parse(Reader(), Fixer()));
        return d;
    }

    private ComplexElement ParseOuterShadow()
    {
        ComplexElement d = new ComplexElement();

        while (Reader().MoveToNextAttribute())
        {
            string e = Reader().GetLocalName();

            if (e == StringTable.GetString(1247596109))
            {
                d.SetBlur(ClampMagnitude(Reader().GetDoubleValue(), 1.27e+06));
            }
            else if (e == StringTable.GetString(1247257091))
            {
                d.SetDistance(ClampMagnitude(Reader().GetDoubleValue(), 2.54e+06));
            }
            else if (e == StringTable.GetString(1247079222))
            {
                d.SetDirection(new LiteralValue(Reader().GetDoubleValue()));
            }
            else if (e == StringTable.GetString(1247250656))
            {
                // The text is parsed with the node's compatibility fixer, and NormalizeScale then
                // replaces anything above 2 with 0.
                d.SetScaleX(NormalizeScale(ValueParser.Parse(Reader().GetValue(), Fixer())));
            }
            else if (e == StringTable.GetString(1247250655))
            {
                d.SetScaleY(NormalizeScale(ValueParser.Parse(Reader().GetValue(), Fixer())));
            }
            else if (e == StringTable.GetString(1247596095))
            {
                d.SetSkewX(new LiteralValue(Reader().GetDoubleValue()));
            }
            else if (e == StringTable.GetString(1247134244))
            {
                d.SetSkewY(new LiteralValue(Reader().GetDoubleValue()));
            }
            else if (e == StringTable.GetString(1247250627))
            {
                d.SetAlignment(ParseAlignment(Reader().GetValue()));
            }
            else if (e == StringTable.GetString(1247595035))
            {
                // The flag is read from the current attribute.
                d.SetRotateWithShape(Reader().ReadBoolFromCurrent());
            }
            else
            {
                DrawingMlHelper.AddUnexpectedWarning(Reader());
            }
        }

        Reader().MoveToElement();
        Block2 layout = ChildParser.Parse(Reader(), Fixer());
        // A null child result is replaced by Block2.Empty, so this element always carries a layout
        // object.
        d.SetCachedLayout(layout == null ? Block2.Empty : layout);
        return d;
    }

    private ProbeElement ParsePresetShadow()
    {
        ProbeElement d = new ProbeElement();

        while (Reader().MoveToNextAttribute())
        {
            string e = Reader().GetLocalName();

            if (e == StringTable.GetString(1247257091))
            {
                d.SetDistance(ClampMagnitude(Reader().GetDoubleValue(), 2.54e+06));
            }
            else if (e == StringTable.GetString(1247079222))
            {
                d.SetDirection(new LiteralValue(Reader().GetDoubleValue()));
            }
            else if (e == StringTable.GetString(1247248637))
            {
                // The preset value is converted from its raw attribute text by TextConverter.
                d.SetPreset(TextConverter.ConvertPreset(Reader().GetValue()));
            }
            else
            {
                DrawingMlHelper.AddUnexpectedWarning(Reader());
            }
        }

        Reader().MoveToElement();
        d.SetCachedLayout(ChildParser.Parse(Reader(), Fixer()));
        return d;
    }

    private AbstractElement ParseReflection()
    {
        AnalysisElement d = new AnalysisElement();

        while (Reader().MoveToNextAttribute())
        {
            string e = Reader().GetLocalName();

            if (e == StringTable.GetString(1247596109))
            {
                d.SetBlur(ClampMagnitude(Reader().GetDoubleValue(), 1.27e+06));
            }
            else if (e == StringTable.GetString(1247596064))
            {
                d.SetStartOpacity(ValueParser.Parse(Reader().GetValue(), Fixer()));
            }
            else if (e == StringTable.GetString(1247596062))
            {
                d.SetStartPosition(ValueParser.Parse(Reader().GetValue(), Fixer()));
            }
            else if (e == StringTable.GetString(1247596042))
            {
                d.SetEndOpacity(ValueParser.Parse(Reader().GetValue(), Fixer()));
            }
            else if (e == StringTable.GetString(1247596039))
            {
                d.SetEndPosition(ValueParser.Parse(Reader().GetValue(), Fixer()));
            }
            else if (e == StringTable.GetString(1247257091))
            {
                // Here the distance is capped at 1.27e6, whereas the shadow parsers cap it at
                // 2.54e6.
                d.SetDistance(ClampMagnitude(Reader().GetDoubleValue(), 1.27e+06));
            }
            else if (e == StringTable.GetString(1247079222))
            {
                d.SetDirection(new LiteralValue(Reader().GetDoubleValue()));
            }
            else if (e == StringTable.GetString(1247596086))
            {
                d.SetFadeDirection(new LiteralValue(Reader().GetDoubleValue()));
            }
            else if (e == StringTable.GetString(1247250656))
            {
                d.SetScaleX(NormalizeScale(ValueParser.Parse(Reader().GetValue(), Fixer())));
            }
            else if (e == StringTable.GetString(1247250655))
            {
                d.SetScaleY(NormalizeScale(ValueParser.Parse(Reader().GetValue(), Fixer())));
            }
            else if (e == StringTable.GetString(1247596095))
            {
                d.SetSkewX(new LiteralValue(Reader().GetDoubleValue()));
            }
            else if (e == StringTable.GetString(1247134244))
            {
                d.SetSkewY(new LiteralValue(Reader().GetDoubleValue()));
            }
            else if (e == StringTable.GetString(1247250627))
            {
                d.SetAlignment(ParseAlignment(Reader().GetValue()));
            }
            else if (e == StringTable.GetString(1247595035))
            {
                d.SetRotateWithShape(Reader().ReadBoolFromCurrent());
            }
            else
            {
                DrawingMlHelper.AddUnexpectedWarning(Reader());
            }
        }

        // The reader goes back to the element before returning. This method reads attributes only,
        // and no cached layout is set.
        Reader().MoveToElement();
        return d;
    }

    /// <summary>
    /// Returns the absolute value capped at e. With e = 1.27e6, -3e6 becomes 3e6 and then 1.27e6,
    /// while -4e5 becomes 4e5.
    /// </summary>
    private static double ClampMagnitude(double d, double e)
    {
        if (d < 0d)
        {
            d *= -1d;
        }

        if (d > e)
        {
            d = e;
        }

        return d;
    }

    /// <summary>
    /// Only values above 2 are changed, and they become 0. So 2.5 becomes 0, while 2, 1.5 and
    /// negative values pass through unchanged.
    /// </summary>
    private static double NormalizeScale(double d)
    {
        if (d > 2d)
        {
            d = 0d;
        }

        return d;
    }

    private SimpleElement ParseSoftEdge()
    {
        SimpleElement d = new SimpleElement();
        // The radius is taken as read, with a default of 0. Unlike ParseGlow, it is neither
        // clamped nor sign-corrected.
        d.SetRadius(Reader().GetAttribute(StringTable.GetString(1247136448), 0d));
        return d;
    }

    /// <summary>
    /// Maps alignment text to a Unit. Null, any unknown text, and any single character outside t,
    /// l, r and b all give TopLeft.
    /// </summary>
    private static Unit ParseAlignment(string value)
    {
        if (value == null)
        {
            return Unit.TopLeft;
        }

        // A single character picks one edge, so "t" gives Top and "x" falls through to TopLeft.
        if (value.Length == 1)
        {
            switch (value[0])
            {
                case 't':
                    return Unit.Top;
                case 'l':
                    return Unit.Left;
                case 'r':
                    return Unit.Right;
                case 'b':
                    return Unit.Bottom;
            }

            return Unit.TopLeft;
        }

        if (value == StringTable.GetString(1247258099))
        {
            return Unit.TopLeft;
        }

        if (value == StringTable.GetString(1247037959))
        {
            return Unit.TopRight;
        }

        if (value == StringTable.GetString(1247158368))
        {
            return Unit.Center;
        }

        if (value == StringTable.GetString(1247258090))
        {
            return Unit.BottomLeft;
        }

        if (value == StringTable.GetString(1247258081))
        {
            return Unit.BottomRight;
        }

        if (value == StringTable.GetString(1247103498))
        {
            return Unit.None;
        }

        // Any longer text that matches none of the table strings falls back to TopLeft.
        return Unit.TopLeft;
    }

    /// <summary>
    /// The reader is fetched from the node on every call rather than cached.
    /// </summary>
    private WordsFieldReader Reader()
    {
        return node.GetReader();
    }

    /// <summary>
    /// The fixer is fetched from the node each time. It is passed to ChildParser and ValueParser.
    /// </summary>
    private CompatibilityFixer Fixer()
    {
        return node.GetCompatibilityFixer();
    }
}
