/*
 * Serializes diagnostic data as XML through an XmlWriterWrapper on the caller's stream. WriteName
 * and EndRecord open and close the document. BeginNode and EndNode must be balanced around each
 * element. WriteValue emits attributes and WriteRaw emits element text. Each WriteField overload
 * wraps one value in an element named by its first argument, writing scalars as text and compound
 * values as attributes plus nested elements. Numbers are formatted with config.cwjw as the
 * provider. Nodes, brushes and hashes are written through objects obtained from the
 * LazyStreamReader.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using Aspose.Rendering;

/// <summary>
/// Class to serialize the diagnostic information
/// </summary>
internal sealed class NodeWriter
{
    /// <summary>
    /// Owns all XML output. Every Begin/End and WriteValue call goes through it, so nesting is
    /// whatever order those calls arrive in.
    /// </summary>
    private readonly XmlWriterWrapper writer;

    /// <summary>
    /// Supplies the number format provider (cwjw), the hashing helper (cwjy) and the views and
    /// readers used for nested content.
    /// </summary>
    private readonly LazyStreamReader config;

    public NodeWriter(LazyStreamReader configuration, Stream streamfordebug)
    {
        writer = new XmlWriterWrapper(streamfordebug, true);
        config = configuration;
    }

    public void BeginNode(string elemname)
    {
        writer.WriteStartElement(elemname);
    }

    public void WriteName(string elemname)
    {
        writer.WriteDocumentStart(elemname);
    }

    public void EndNode()
    {
        writer.WriteEndElement();
    }

    public void EndRecord()
    {
        writer.WriteDocumentEnd();
    }

    public void WriteField(string property_name, int value)
    {
        BeginNode(property_name);
        // An int is formatted with the provider only; float overloads also pass a table format
        // string.
        WriteRaw(value.ToString(config.cwjw));
        EndNode();
    }

    public void WriteField(string property_name, Transform2D value)
    {
        BeginNode(property_name);
        // The six components fill format slots 0 to 5 in the order ScaleX, ShearY, ShearX, ScaleY,
        // OffsetX, OffsetY. The WriteValue overload for Transform2D uses the same string but
        // writes it as an attribute rather than as element text.
        WriteRaw(string.Format(StringTable.GetString(1522548976),
            value.ScaleX.ToString(StringTable.GetString(1523047094), config.cwjw),
            value.ShearY.ToString(StringTable.GetString(1523047094), config.cwjw),
            value.ShearX.ToString(StringTable.GetString(1523047094), config.cwjw),
            value.ScaleY.ToString(StringTable.GetString(1523047094), config.cwjw),
            value.OffsetX.ToString(StringTable.GetString(1523047094), config.cwjw),
            value.OffsetY.ToString(StringTable.GetString(1523047094), config.cwjw)));
        EndNode();
    }

    public void WriteField(string property_name, ColorRange range)
    {
        BeginNode(property_name);
        WriteValue(StringTable.GetString(1522550767), range.GetHigh());
        WriteValue(StringTable.GetString(1522550751), range.GetLow());
        EndNode();
    }

    public void WriteField(string property_name, CropRegion region)
    {
        BeginNode(property_name);
        WriteValue(StringTable.GetString(1522550569), region.GetLeftRatio());
        WriteValue(StringTable.GetString(1522550558), region.GetRightRatio());
        WriteValue(StringTable.GetString(1522550542), region.GetTopRatio());
        WriteValue(StringTable.GetString(1522550780), region.GetBottomRatio());
        EndNode();
    }

    public void WriteField(string elemName, GarmenixNode node)
    {
        BeginNode(elemName);
        // The element content comes from the view's dbsh call, written between this writer's begin
        // and end calls.
        config.CreateView().dbsh(node);
        EndNode();
    }

    public void WriteField(string elemName, BrushBase brush)
    {
        BeginNode(elemName);
        // A new serializer is created on every call, so no brush state carries over between
        // fields.
        new BrushSerializer3(config).WriteBrush(brush);
        EndNode();
    }

    public void WriteField(string elemname, Enum value)
    {
        BeginNode(elemname);
        WriteRaw(EnumSerializerRegistry.Format(value));
        EndNode();
    }

    public void WriteField(string elemname, float[] value)
    {
        BeginNode(elemname);
        StringBuilder sb = new StringBuilder();
        // Values are joined with single spaces and no trailing separator, so three values give two
        // spaces. An empty array writes empty text, and a null array throws on value.Length.
        for (int i = 0; i < value.Length; i++)
        {
            sb.Append(value[i].ToString(StringTable.GetString(1523047094), config.cwjw));
            if (i != value.Length - 1)
            {
                sb.Append(' ');
            }
        }
        WriteRaw(sb.ToString());
        EndNode();
    }

    public void WriteField(string elemname, PageLink value)
    {
        BeginNode(elemname);
        WriteValue(StringTable.GetString(1522550581), value.ReadJumpType());
        // -1 means "no page number", so the attribute is omitted entirely rather than written as
        // -1.
        if (value.ReadPageNumber() != -1)
        {
            WriteValue(StringTable.GetString(1522989163), value.ReadPageNumber());
        }
        if (GeneralUtils.HasText(value.ReadTarget()))
        {
            WriteValue(StringTable.GetString(1522550586), value.ReadTarget());
        }
        // Bounds is always written, as a nested element after the attributes, matching the
        // attributes-first order used by the other compound overloads.
        WriteField(StringTable.GetString(1522550618), value.ReadBounds());
        EndNode();
    }

    public void WriteField(string property_name, RectangleF rect)
    {
        BeginNode(property_name);
        WriteValue(StringTable.GetString(1523047358), rect.X);
        WriteValue(StringTable.GetString(1522989671), rect.Y);
        WriteValue(StringTable.GetString(1522692843), rect.Width);
        WriteValue(StringTable.GetString(1522692831), rect.Height);
        EndNode();
    }

    public void WriteField(string property_name, PointF point)
    {
        BeginNode(property_name);
        WriteValue(StringTable.GetString(1523047358), point.X);
        WriteValue(StringTable.GetString(1522989671), point.Y);
        EndNode();
    }

    public void WriteField(string property_name, SizeF size)
    {
        BeginNode(property_name);
        WriteValue(StringTable.GetString(1522692843), size.Width);
        WriteValue(StringTable.GetString(1522692831), size.Height);
        EndNode();
    }

    public void WriteField(string property_name, PenStyle2 pen)
    {
        BeginNode(property_name);
        WriteValue(StringTable.GetString(1522909045), pen.GetAlignment());
        // The compound and dash arrays are written only when they are non-null and non-empty; the
        // scalar pen properties are always written.
        if (pen.GetCompoundArray() != null && pen.GetCompoundArray().Length != 0)
        {
            WriteValue(StringTable.GetString(1522550732), pen.GetCompoundArray());
        }
        WriteValue(StringTable.GetString(1522550712), pen.GetDashCap());
        WriteValue(StringTable.GetString(1522550702), pen.GetDashOffset());
        if (pen.GetDashPattern() != null && pen.GetDashPattern().Length != 0)
        {
            WriteValue(StringTable.GetString(1522550681), pen.GetDashPattern());
        }
        WriteValue(StringTable.GetString(1522550667), pen.GetDashStyle());
        WriteValue(StringTable.GetString(1522550395), pen.GetEndCap());
        WriteValue(StringTable.GetString(1522753299), pen.GetLineJoin());
        WriteValue(StringTable.GetString(1522753531), pen.GetMiterLimit());
        WriteValue(StringTable.GetString(1522550382), pen.GetStartCap());
        WriteValue(StringTable.GetString(1522692843), pen.GetWidth());
        // The brush is written last, as a child element, after all pen attributes.
        WriteField(StringTable.GetString(1522912036), pen.GetBrush());
        EndNode();
    }

    public void WriteField(string property_name, TextFont font)
    {
        BeginNode(property_name);
        WriteValue(StringTable.GetString(1522550367), font.akei());
        WriteValue(StringTable.GetString(1522550350), font.akec());
        WriteValue(StringTable.GetString(1523040894), font.akeh());
        WriteValue(StringTable.GetString(1522550322), font.akef());
        // Font bytes are hashed only when config.IsLoaded() is true; otherwise only the four font
        // attributes are written.
        if (config.IsLoaded())
        {
            using (Stream fontStream = font.akeb().coqi().whq())
            {
                // The stream is rewound so that a non-memory stream is read from its first byte.
                // MemoryStream.ToArray returns the whole buffer regardless of position. The using
                // block disposes the stream afterwards.
                fontStream.Seek(0L, SeekOrigin.Begin);
                MemoryStream memoryStream = fontStream as MemoryStream;
                byte[] fontData;
                if (memoryStream != null)
                {
                    fontData = memoryStream.ToArray();
                }
                else
                {
                    fontData = GeneralUtils.ReadAllBytes(fontStream);
                }
                int hash = config.cwjy().bszn(fontData);
                // The hash attribute goes through config.Reader() rather than this writer's
                // WriteValue.
                config.Reader().WriteValue(StringTable.GetString(1522550307), hash);
            }
        }
        EndNode();
    }

    public void WriteField(string elemName, byte[] arrayContents)
    {
        BeginNode(elemName);
        // Only a hash of the bytes is emitted, never the bytes themselves, so equal arrays give
        // equal output.
        int hash = config.cwjy().bszn(arrayContents);
        config.Reader().WriteValue(StringTable.GetString(1522550307), hash);
        EndNode();
    }

    public void WriteField(string property_name, string value)
    {
        BeginNode(property_name);
        WriteRaw(value);
        EndNode();
    }

    public void WriteField(string elemName, string[] arrayContents)
    {
        BeginNode(elemName);
        // Each string becomes its own child element under one fixed table name, in array order.
        foreach (string arrayContent in arrayContents)
        {
            WriteField(StringTable.GetString(1523034489), arrayContent);
        }
        EndNode();
    }

    public void WriteEntries(AttributeList entries)
    {
        // An empty list writes nothing at all, not even an empty wrapper element.
        if (entries.GetCount() != 0)
        {
            BeginNode(StringTable.GetString(1522912110));
            foreach (NameValuePair entry in entries)
            {
                BeginNode(StringTable.GetString(1522548950));
                WriteValue(StringTable.GetString(1523055121), entry.GetName());
                WriteValue(StringTable.GetString(1522550653), entry.GetValue());
                EndNode();
            }

            EndNode();
        }
    }

    public void WriteValue(string property_name, double value)
    {
        // All floating-point attributes share one table format string with config.cwjw; int and
        // bool use the provider alone.
        WriteValue(property_name, value.ToString(StringTable.GetString(1523047094), config.cwjw));
    }

    public void WriteValue(string property_name, float value)
    {
        WriteValue(property_name, value.ToString(StringTable.GetString(1523047094), config.cwjw));
    }

    public void WriteValue(string property_name, int value)
    {
        WriteValue(property_name, value.ToString(config.cwjw));
    }

    public void WriteValue(string property_name, bool value)
    {
        WriteValue(property_name, value.ToString(config.cwjw));
    }

    public void WriteValue(string property_name, string value)
    {
        writer.WriteAttribute(property_name, value);
    }

    public void WriteValue(string property_name, Transform2D value)
    {
        WriteValue(property_name, string.Format(StringTable.GetString(1522548976),
            value.ScaleX.ToString(StringTable.GetString(1523047094), config.cwjw),
            value.ShearY.ToString(StringTable.GetString(1523047094), config.cwjw),
            value.ShearX.ToString(StringTable.GetString(1523047094), config.cwjw),
            value.ScaleY.ToString(StringTable.GetString(1523047094), config.cwjw),
            value.OffsetX.ToString(StringTable.GetString(1523047094), config.cwjw),
            value.OffsetY.ToString(StringTable.GetString(1523047094), config.cwjw)));
    }

    public void WriteValue(string property_name, Enum value)
    {
        WriteValue(property_name, EnumSerializerRegistry.Format(value));
    }

    public void WriteValue(string property_name, ArgbColor value)
    {
        // The ARGB integer is hex-encoded by HexEncoder.bsvf and then placed into a table format
        // string.
        WriteValue(property_name, string.Format(StringTable.GetString(1522909971), HexEncoder.bsvf(value.ToArgb())));
    }

    public void WriteValue(string property_name, float[] values)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < values.Length; i++)
        {
            // Unlike WriteField for float arrays, this uses only the provider with no format
            // string, so the same values may print differently as an attribute than as element
            // text.
            sb.Append(values[i].ToString(config.cwjw));
            if (i != values.Length - 1)
            {
                sb.Append(' ');
            }
        }
        WriteValue(property_name, sb.ToString());
    }

    public void WriteRaw(string value)
    {
        writer.WriteText(value);
    }
}
