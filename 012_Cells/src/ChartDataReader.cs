/*
 * Decodes a byte container with ByteCodec3 and reads it as an element stream into a list of
 * ChartLayer objects, and derives a pair of bounds from the shapes in those layers. Layers hold
 * name/value pairs and shape layouts, and shapes hold lists of column specs. Parsing is lazy:
 * GetLayers runs it once and caches the list, and GetBounds builds on GetLayers. Each Read method
 * descends one nesting level and hands new objects down through the current* fields, so each
 * relies on its caller having set the field it appends to. Elements with unrecognised names are
 * skipped at every level.
 */
using System.Collections;
using System.IO;

internal sealed class ChartDataReader
{
    /// <summary>
    /// Set and read only through SetName and GetName; parsing does not use it.
    /// </summary>
    private string containerName;

    private byte[] container;

    /// <summary>
    /// Null until the first GetLayers call; after that it holds the parsed layers, and stays empty
    /// if nothing was parsed.
    /// </summary>
    private ArrayList _diagrams;

    /// <summary>
    /// Layer most recently started by ReadLayer; ReadNameValue and ReadShape append to it.
    /// </summary>
    private ChartLayer currentLayer;

    private NameValuePair currentNameValue;

    /// <summary>
    /// Shape most recently started by ReadShape; ReadItems attaches its list to it.
    /// </summary>
    private ShapeLayout currentShape;

    /// <summary>
    /// List most recently created by ReadItems; ReadColumn appends to it.
    /// </summary>
    private ArrayList currentItems;

    private ColumnSpec2 currentColumn;

    /// <summary>
    /// Cached ComputeBounds result; it stays null when no layer has a shape, so in that case every
    /// GetBounds call recomputes.
    /// </summary>
    private ValuePair3 _bounds;

    internal ChartDataReader(byte[] container)
    {
        this.container = container;
    }

    internal string GetName()
    {
        return containerName;
    }

    internal void SetName(string value)
    {
        containerName = value;
    }

    internal byte[] GetData()
    {
        return container;
    }

    internal ArrayList GetLayers()
    {
        // The list is created before ParseLayers runs because ReadLayer adds to it directly; later
        // calls return the same list without parsing again.
        if (_diagrams == null)
        {
            _diagrams = new ArrayList();
            ParseLayers();
        }
        return _diagrams;
    }

    private void ParseLayers()
    {
        // A null reader leaves the layer list empty.
        TokenReader reader = StreamFactory.OpenReader(new MemoryStream(ByteCodec3.Decode(container)));
        if (reader == null)
        {
            return;
        }
        // MoveToContent moves to the root element; an empty root has no children, so nothing is
        // parsed.
        reader.MoveToContent();
        if (reader.IsEmptyElement())
        {
            return;
        }
        reader.ReadStartElement();
        // Only children whose local name matches the pooled string are read as layer lists; all
        // others are skipped whole.
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.GetLocalName() == StringPool.Lookup(-188071070))
            {
                ReadLayerList(reader);
            }
            else
            {
                reader.Skip();
            }
        }
        reader.ReadEndElement();
    }

    private void ReadLayerList(TokenReader reader)
    {
        if (reader.IsEmptyElement())
        {
            reader.Skip();
            return;
        }
        reader.ReadStartElement();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.GetLocalName() == StringPool.Lookup(-188071102))
            {
                ReadLayer(reader);
            }
            else
            {
                reader.Skip();
            }
        }
    }

    private void ReadLayer(TokenReader reader)
    {
        // The layer is added before its content is checked, so an empty element still yields a
        // layer with no entries.
        currentLayer = new ChartLayer();
        _diagrams.Add(currentLayer);
        if (reader.IsEmptyElement())
        {
            reader.Skip();
            return;
        }
        reader.ReadStartElement();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.GetLocalName() == StringPool.Lookup(-188071133))
            {
                ReadNameValue(reader);
            }
            else if (reader.GetLocalName() == StringPool.Lookup(-188071110))
            {
                ReadShape(reader);
            }
            else
            {
                reader.Skip();
            }
        }
    }

    private void ReadNameValue(TokenReader reader)
    {
        // The pair joins currentLayer, so this must only run from inside ReadLayer.
        currentNameValue = new NameValuePair();
        currentLayer.Add(currentNameValue);
        if (reader.HasAttributes())
        {
            // Attributes are matched by local name; unmatched ones are ignored, and a missing one
            // leaves that half of the pair unset.
            while (reader.MoveToNextAttribute())
            {
                if (reader.GetLocalName() == StringPool.Lookup(-188071160))
                {
                    currentNameValue.SetFirst(reader.GetValue());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188071141))
                {
                    currentNameValue.SetSecond(reader.GetValue());
                }
            }
            // Moving back to the element makes the following Skip step over the whole element
            // rather than one attribute.
            reader.MoveToElement();
        }
        reader.Skip();
    }

    private void ReadShape(TokenReader reader)
    {
        currentShape = new ShapeLayout();
        currentLayer.Add(currentShape);
        // Attributes are read first; MoveToElement then returns to the element so the emptiness
        // test and ReadStartElement below apply to it.
        if (reader.HasAttributes())
        {
            while (reader.MoveToNextAttribute())
            {
                if (reader.GetLocalName() == StringPool.Lookup(-188070936))
                {
                    currentShape.Label(reader.GetValue());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188071141))
                {
                    currentShape.Caption(reader.GetValue());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188070917))
                {
                    // The four edges are parsed as doubles; ComputeBounds uses Top and Left as the
                    // start and end of a range in degrees, and Bottom and Right as extremes.
                    currentShape.Left(reader.ReadDouble(0d));
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188070964))
                {
                    currentShape.Top(reader.ReadDouble(0d));
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188070959))
                {
                    currentShape.Right(reader.ReadDouble(0d));
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188071003))
                {
                    currentShape.Bottom(reader.ReadDouble(0d));
                }
            }
            reader.MoveToElement();
        }
        if (reader.IsEmptyElement())
        {
            reader.Skip();
            return;
        }
        reader.ReadStartElement();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.GetLocalName() == StringPool.Lookup(-188070999))
            {
                ReadItems(reader);
            }
            else
            {
                reader.Skip();
            }
        }
    }

    private void ReadItems(TokenReader reader)
    {
        // The list is attached to the shape before the content is read, so an empty items element
        // still gives the shape an empty list.
        currentItems = new ArrayList();
        currentShape.Items(currentItems);
        if (reader.IsEmptyElement())
        {
            reader.Skip();
            return;
        }
        reader.ReadStartElement();
        while (NodeLookup.ReadToElement(reader))
        {
            if (reader.GetLocalName() == StringPool.Lookup(-188070981))
            {
                ReadColumn(reader);
            }
            else
            {
                reader.Skip();
            }
        }
    }

    private void ReadColumn(TokenReader reader)
    {
        // Columns go into currentItems, so this runs only from ReadItems.
        currentColumn = new ColumnSpec2();
        currentItems.Add(currentColumn);
        if (reader.HasAttributes())
        {
            while (reader.MoveToNextAttribute())
            {
                if (reader.GetLocalName() == StringPool.Lookup(-188071030))
                {
                    // The index is parsed as an int, while the name and raw values are kept as
                    // strings.
                    currentColumn.SetIndex(reader.ReadInt(0));
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188071014))
                {
                    currentColumn.SetName(reader.GetValue());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188071318))
                {
                    currentColumn.SetRawValues(reader.GetValue());
                }
            }
            reader.MoveToElement();
        }
        reader.Skip();
    }

    internal ValuePair3 GetBounds()
    {
        // A non-null result is computed once and reused.
        if (_bounds == null)
        {
            _bounds = ComputeBounds();
        }
        return _bounds;
    }

    private ValuePair3 ComputeBounds()
    {
        // Running extremes; they are seeded from the first shape found, so these zero starting
        // values never reach a result.
        double minStart = 0d;
        double maxEnd = 0d;
        double minBottom = 0d;
        double maxRight = 0d;
        bool found = false;
        // These record whether any shape was shifted in each direction; when both directions
        // occur, the union is treated as the full circle.
        bool wrappedEnd = false;
        bool wrappedStart = false;
        foreach (object item in GetLayers())
        {
            // Layers without a shape contribute nothing.
            ShapeLayout shape = ((ChartLayer)item).GetShape();
            if (shape != null)
            {
                double start = shape.Top();
                double end = shape.Left();
                // When the end precedes the start, the shape's label decides which side moves by
                // 360. For example, start 170 and end -170 with the first label give end 190, so
                // end >= start again. A label matching neither string leaves both values
                // unchanged.
                if (end < start)
                {
                    if (shape.Label() == StringPool.Lookup(-188071301))
                    {
                        wrappedEnd = true;
                        end += 360d;
                    }
                    else if (shape.Label() == StringPool.Lookup(-188071351))
                    {
                        wrappedStart = true;
                        start -= 360d;
                    }
                }
                // The first shape seeds all four extremes, so the comparisons below have no effect
                // for it.
                if (!found)
                {
                    found = true;
                    minStart = start;
                    maxEnd = end;
                    minBottom = shape.Bottom();
                    maxRight = shape.Right();
                }
                if (minStart > start)
                {
                    minStart = start;
                }
                if (maxEnd < end)
                {
                    maxEnd = end;
                }
                if (minBottom > shape.Bottom())
                {
                    minBottom = shape.Bottom();
                }
                if (maxRight < shape.Right())
                {
                    maxRight = shape.Right();
                }
            }
        }
        if (found)
        {
            // With shifts in both directions the shifted values no longer form one range, so start
            // and end are set to -180 and 180.
            if (wrappedEnd && wrappedStart)
            {
                minStart = -180d;
                maxEnd = 180d;
            }
            // The lower corner pairs the largest Right with the smallest start, and the upper
            // corner pairs the smallest Bottom with the largest end.
            Dimensions lower = new Dimensions(maxRight, minStart);
            Dimensions upper = new Dimensions(minBottom, maxEnd);
            return new ValuePair3(lower, upper);
        }
        // No layer had a shape, so there are no bounds.
        return null;
    }
}
