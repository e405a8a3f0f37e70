/*
 * Turns one element from a token reader into a FilterSettings object. The static Parse entry point
 * checks the element's local name, builds a parser instance and runs ParseContent. ParseContent
 * reads a header attribute, then walks the remaining attributes, then the child elements. Each
 * recognized child becomes an IDocumentCursor through one Read method and is appended with
 * AddRule, while unrecognized attributes and children are skipped through ParserBase2. Each width,
 * height or coordinate string that TokenReader3.IsFormula accepts produces one RegisterFormula
 * call on the optional LoadContext.
 */
using System;

/// <summary>
/// Reads a path element and its segments into a <see cref="FilterSettings"/> instance.
/// </summary>
internal sealed class ManifestParser : ParserBase2
{
    /// <summary>
    /// Result object, filled in place by ParseContent and handed back by Parse.
    /// </summary>
    private readonly FilterSettings settings;
    private readonly TokenReader3 reader;
    /// <summary>
    /// May be null; CheckFormula tests it before use, so parsing works without a context.
    /// </summary>
    private readonly LoadContext context;

    private ManifestParser(TokenReader3 reader, LoadContext context)
    {
        this.reader = reader;
        this.context = context;
        settings = new FilterSettings();
    }

    /// <summary>
    /// Parses the current element, or returns null when the reader is not positioned on the expected element.
    /// </summary>
    internal static FilterSettings Parse(TokenReader3 reader, LoadContext context)
    {
        // On a name mismatch no parser or settings object is created, and callers must handle the
        // null result.
        if (reader.GetLocalName() != StringTable.GetString(1247105220))
        {
            return null;
        }

        ManifestParser parser = new ManifestParser(reader, context);
        parser.ParseContent();
        return parser.settings;
    }

    private void ParseContent()
    {
        // The header is fetched by name with an empty-string default, so a missing attribute still
        // passes a value to ParseShapeCrop.
        settings.SetSortMode(ReadHeader());

        string name;
        while (reader.MoveToNextAttribute())
        {
            name = reader.GetLocalName();
            if (name == StringTable.GetString(1247024233))
            {
                settings.SetNegated(reader.ReadBoolean());
            }
            else if (name == StringTable.GetString(1247022073))
            {
                settings.SetActive(reader.ReadBoolean());
            }
            else if (name == StringTable.GetString(1247209888))
            {
                settings.SetMinimum(reader.ReadDouble());
            }
            else if (name == StringTable.GetString(1247250401))
            {
                settings.SetMaximum(reader.ReadDouble());
            }
            else
            {
                // Unmatched attributes are skipped so the attribute loop keeps advancing.
                ParserBase2.SkipAttribute(reader);
            }
        }

        // The parent's name is passed so the loop stays within this element's children, and rules
        // are added in document order.
        while (reader.MoveToNextChild(StringTable.GetString(1247105220)))
        {
            name = reader.GetLocalName();
            if (name == StringTable.GetString(1247250391))
            {
                settings.AddRule(ReadEmpty());
            }
            else if (name == StringTable.GetString(1247250371))
            {
                settings.AddRule(ReadItemList());
            }
            else if (name == StringTable.GetString(1247250360))
            {
                settings.AddRule(ReadSingleItem());
            }
            else if (name == StringTable.GetString(1247250347))
            {
                settings.AddRule(ReadArc());
            }
            else if (name == StringTable.GetString(1247250343))
            {
                settings.AddRule(ReadTripleGroup());
            }
            else if (name == StringTable.GetString(1247250326))
            {
                settings.AddRule(ReadPairGroup());
            }
            else
            {
                ParserBase2.SkipElement(reader);
            }
        }
    }

    private Header ReadHeader()
    {
        return DrawingEnumConverter.ParseShapeCrop(reader.GetAttribute(StringTable.GetString(1247210091), string.Empty));
    }

    private IDocumentCursor ReadPairGroup()
    {
        // Exactly two slots. With three point children the first two are stored and the third is
        // skipped; with one, the second slot keeps its default value.
        CoordinatePair[] points = new CoordinatePair[2];
        int count = 0;
        while (reader.MoveToNextChild(StringTable.GetString(1247250326)))
        {
            if (reader.GetLocalName() == StringTable.GetString(1247037521))
            {
                if (count < points.Length)
                {
                    points[count] = ReadCoordinatePair();
                    count++;
                }
                else
                {
                    ParserBase2.SkipElement(reader);
                }
            }
            else
            {
                ParserBase2.SkipElement(reader);
            }
        }
        return new PairGroup(points);
    }

    private IDocumentCursor ReadTripleGroup()
    {
        // Same scheme as ReadPairGroup but with three slots, so a fourth point child is skipped.
        CoordinatePair[] points = new CoordinatePair[3];
        int count = 0;
        while (reader.MoveToNextChild(StringTable.GetString(1247250343)))
        {
            if (reader.GetLocalName() == StringTable.GetString(1247037521))
            {
                if (count < points.Length)
                {
                    points[count] = ReadCoordinatePair();
                    count++;
                }
                else
                {
                    ParserBase2.SkipElement(reader);
                }
            }
            else
            {
                ParserBase2.SkipElement(reader);
            }
        }
        return new TripleGroup(points);
    }

    private IDocumentCursor ReadArc()
    {
        RotatedArcTransform arc = new RotatedArcTransform();
        // Width and height are checked for formulas, but the two angle values go straight into
        // FormulaExpression without a CheckFormula call.
        string width = reader.GetAttribute(StringTable.GetString(1247248788), string.Empty);
        CheckFormula(width);
        arc.SetWidth(new LengthValue(width));
        string height = reader.GetAttribute(StringTable.GetString(1247248771), string.Empty);
        CheckFormula(height);
        arc.SetHeight(new LengthValue(height));
        arc.SetStartAngle(new FormulaExpression(reader.GetAttribute(StringTable.GetString(1247248762), string.Empty)));
        arc.SetEndAngle(new FormulaExpression(reader.GetAttribute(StringTable.GetString(1247248758), string.Empty)));
        return arc;
    }

    private void CheckFormula(string value)
    {
        // Both conditions must hold; with a null context formulas are detected by nothing here.
        if (context != null && TokenReader3.IsFormula(value))
        {
            context.RegisterFormula();
        }
    }

    private static IDocumentCursor ReadEmpty()
    {
        return new EmptyNode();
    }

    private IDocumentCursor ReadItemList()
    {
        // Unlike the group readers, the list has no size limit and keeps every point child in
        // order.
        ItemList8 list = new ItemList8();
        while (reader.MoveToNextChild(StringTable.GetString(1247250371)))
        {
            if (reader.GetLocalName() == StringTable.GetString(1247037521))
            {
                list.Add(ReadCoordinatePair());
            }
            else
            {
                ParserBase2.SkipElement(reader);
            }
        }
        return list;
    }

    private CoordinatePair ReadCoordinatePair()
    {
        // Precondition: the reader must be on a point element, or an InvalidOperationException is
        // thrown with a message from the string table.
        if (reader.GetLocalName() != StringTable.GetString(1247037521))
        {
            throw new InvalidOperationException(StringTable.GetString(1247250310));
        }

        // Missing coordinates default to empty strings, which are checked and stored like any
        // other value.
        string x = reader.GetAttribute(StringTable.GetString(1247031777), string.Empty);
        CheckFormula(x);
        string y = reader.GetAttribute(StringTable.GetString(1247022065), string.Empty);
        CheckFormula(y);
        return new CoordinatePair(x, y);
    }

    private IDocumentCursor ReadSingleItem()
    {
        SingleItem item = new SingleItem();
        // Children before the first point are skipped. The first point is stored and the method
        // returns at once. With no point child the item is returned without SetItem ever being
        // called.
        while (reader.MoveToNextChild(StringTable.GetString(1247250360)))
        {
            if (reader.GetLocalName() == StringTable.GetString(1247037521))
            {
                item.SetItem(ReadCoordinatePair());
                return item;
            }
            ParserBase2.SkipElement(reader);
        }
        return item;
    }
}
