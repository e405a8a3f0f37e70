/*
 * Serialises drawing objects as nested named elements through a MarkupWriter, formatting every
 * number with the package's format provider. Each Write overload opens an element, fills it with
 * attributes, text or child elements and closes it again, so its begin and end stay balanced; each
 * WriteValue overload adds one attribute to whichever element is open. Binary payloads, font data
 * and raw byte arrays alike, are stored in the package's resource table and only the returned
 * index is written, through the package's lazy reader. EndStream finishes the document after the
 * last record.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class RecordWriter
{
    /// <summary>
    /// Created over the caller's stream in the constructor; all element, attribute and text output
    /// goes through it.
    /// </summary>
    private MarkupWriter writer;
    /// <summary>
    /// Supplies the format provider, resource table, lazy reader and node reader used by the
    /// overloads.
    /// </summary>
    private LazyPackageReader package;

    public RecordWriter(LazyPackageReader package, Stream stream)
    {
        this.writer = new MarkupWriter(stream, true);
        this.package = package;
    }

    /// <summary>
    /// Must be paired with EndRecord; the Write overloads do this themselves.
    /// </summary>
    public void BeginRecord(string name)
    {
        this.writer.BeginElement(name);
    }

    public void WriteName(string name)
    {
        this.writer.WriteName(name);
    }

    public void EndRecord()
    {
        this.writer.EndElement();
    }

    public void EndStream()
    {
        this.writer.EndDocument();
    }

    public void Write(string name, int value)
    {
        this.BeginRecord(name);
        this.WriteText(value.ToString(this.package.FormatProvider));
        this.EndRecord();
    }

    public void Write(string name, TransformMatrix matrix)
    {
        this.BeginRecord(name);
        this.WriteText(this.FormatMatrix(matrix));
        this.EndRecord();
    }

    public void Write(string name, ColorRange range)
    {
        this.BeginRecord(name);
        this.WriteValue(StringDecoder.DecodeString(312808124), range.HighColor);
        this.WriteValue(StringDecoder.DecodeString(312808012), range.LowColor);
        this.EndRecord();
    }

    public void Write(string name, CropSettings crop)
    {
        this.BeginRecord(name);
        this.WriteValue(StringDecoder.DecodeString(312808186), crop.GetCropLeft());
        this.WriteValue(StringDecoder.DecodeString(312808077), crop.GetCropRight());
        this.WriteValue(StringDecoder.DecodeString(312808093), crop.GetCropTop());
        this.WriteValue(StringDecoder.DecodeString(312808111), crop.GetCropBottom());
        this.EndRecord();
    }

    public void Write(string name, SceneNode node)
    {
        this.BeginRecord(name);
        // A reader created from the package writes the node's content inside this element.
        this.package.CreateReader().WriteNode(node);
        this.EndRecord();
    }

    public void Write(string name, BrushDescriptor brush)
    {
        this.BeginRecord(name);
        // A fresh BrushSerializer3 is made per brush and writes its content inside this element.
        new BrushSerializer3(this.package).WriteBrush(brush);
        this.EndRecord();
    }

    public void Write(string name, Enum value)
    {
        this.BeginRecord(name);
        this.WriteText(EnumValueMapper.Format(value));
        this.EndRecord();
    }

    public void Write(string name, float[] values)
    {
        this.BeginRecord(name);
        var builder = new StringBuilder();
        for (int i = 0; i < values.Length; i++)
        {
            // Items are joined by single spaces with no trailing space, so three values give three
            // formatted numbers and two spaces; an empty array gives empty text.
            builder.Append(values[i].ToString(StringDecoder.DecodeString(312641209), this.package.FormatProvider));
            if (i != values.Length - 1)
                builder.Append(' ');
        }

        this.WriteText(builder.ToString());
        this.EndRecord();
    }

    public void Write(string name, Hyperlink2 link)
    {
        this.BeginRecord(name);
        this.WriteValue(StringDecoder.DecodeString(312808150), link.GetJumpType());
        // A page of -1 is skipped, leaving the page attribute out.
        if (link.GetPage() != -1)
            this.WriteValue(StringDecoder.DecodeString(312714556), link.GetPage());

        // The target attribute is written only when DataHelper.HasText accepts it.
        if (DataHelper.HasText(link.GetTarget()))
            this.WriteValue(StringDecoder.DecodeString(312808169), link.GetTarget());

        // The active rectangle follows as a child element, after all attributes of this one.
        this.Write(StringDecoder.DecodeString(312808137), link.GetActiveRectangle());
        this.EndRecord();
    }

    public void Write(string name, RectangleF rectangle)
    {
        this.BeginRecord(name);
        // Rectangle, point and size overloads share the same attribute keys for X, Y, width and
        // height.
        this.WriteValue(StringDecoder.DecodeString(312641457), rectangle.X);
        this.WriteValue(StringDecoder.DecodeString(312715048), rectangle.Y);
        this.WriteValue(StringDecoder.DecodeString(312946010), rectangle.Width);
        this.WriteValue(StringDecoder.DecodeString(312946030), rectangle.Height);
        this.EndRecord();
    }

    public void Write(string name, PointF point)
    {
        this.BeginRecord(name);
        this.WriteValue(StringDecoder.DecodeString(312641457), point.X);
        this.WriteValue(StringDecoder.DecodeString(312715048), point.Y);
        this.EndRecord();
    }

    public void Write(string name, SizeF size)
    {
        this.BeginRecord(name);
        this.WriteValue(StringDecoder.DecodeString(312946010), size.Width);
        this.WriteValue(StringDecoder.DecodeString(312946030), size.Height);
        this.EndRecord();
    }

    public void Write(string name, StrokeStyle stroke)
    {
        this.BeginRecord(name);
        this.WriteValue(StringDecoder.DecodeString(312533987), stroke.GetAlignment());
        // Compound and dash arrays are written only when non-null and non-empty; the other stroke
        // fields always are.
        if (stroke.GetCompoundArray() != null && stroke.GetCompoundArray().Length != 0)
            this.WriteValue(StringDecoder.DecodeString(312808031), stroke.GetCompoundArray());

        this.WriteValue(StringDecoder.DecodeString(312808043), stroke.GetDashCap());
        this.WriteValue(StringDecoder.DecodeString(312808061), stroke.GetDashOffset());
        if (stroke.GetDashPattern() != null && stroke.GetDashPattern().Length != 0)
            this.WriteValue(StringDecoder.DecodeString(312807946), stroke.GetDashPattern());

        this.WriteValue(StringDecoder.DecodeString(312807960), stroke.GetDashStyle());
        this.WriteValue(StringDecoder.DecodeString(312807976), stroke.GetEndCap());
        this.WriteValue(StringDecoder.DecodeString(312901022), stroke.GetLineJoin());
        this.WriteValue(StringDecoder.DecodeString(312901046), stroke.GetMiterLimit());
        this.WriteValue(StringDecoder.DecodeString(312807997), stroke.GetStartCap());
        this.WriteValue(StringDecoder.DecodeString(312946010), stroke.GetWidth());
        // Every Write overload opens its own element, so the brush lands as a child after the
        // stroke's attributes.
        this.Write(StringDecoder.DecodeString(312513196), stroke.GetBrush());
        this.EndRecord();
    }

    public void Write(string name, FontSpec font)
    {
        this.BeginRecord(name);
        this.WriteValue(StringDecoder.DecodeString(312808908), font.SizePoints);
        this.WriteValue(StringDecoder.DecodeString(312808925), font.Style);
        this.WriteValue(StringDecoder.DecodeString(312647537), font.FamilyName);
        this.WriteValue(StringDecoder.DecodeString(312808913), font.Capitals);
        // Font bytes are stored only when the package reports it is loaded; otherwise the element
        // carries just size, style, family and capitals.
        if (this.package.GetIsLoaded())
        {
            using (Stream fontStream = font.TrueTypeFont.Data.OpenStream())
            {
                // Rewinds before copying so earlier reads of the stream do not cut the data short;
                // the stream must support seeking.
                fontStream.Seek(0L, SeekOrigin.Begin);
                var memory = fontStream as MemoryStream;
                byte[] data;
                // A MemoryStream is copied with ToArray; any other stream is read through
                // DataHelper.ReadAllBytes.
                if (memory != null)
                    data = memory.ToArray();
                else
                    data = DataHelper.ReadAllBytes(fontStream);

                // The table keeps the bytes and returns an index, and only that index is written,
                // through the lazy reader rather than this writer.
                int index = this.package.GetResourceTable().AddEntry(data);
                this.package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808928), index);
            }
        }

        this.EndRecord();
    }

    public void Write(string name, byte[] data)
    {
        this.BeginRecord(name);
        // Same scheme as font data: the array goes into the resource table and only its index is
        // written.
        int index = this.package.GetResourceTable().AddEntry(data);
        this.package.GetLazyReader().WriteValue(StringDecoder.DecodeString(312808928), index);
        this.EndRecord();
    }

    public void Write(string name, string text)
    {
        this.BeginRecord(name);
        this.WriteText(text);
        this.EndRecord();
    }

    public void Write(string name, string[] items)
    {
        this.BeginRecord(name);
        foreach (string item in items)
        {
            // Each string becomes its own child element under one fixed name, in array order.
            this.Write(StringDecoder.DecodeString(312669594), item);
        }

        this.EndRecord();
    }

    public void WriteItems(HeaderCollection items)
    {
        // An empty collection writes nothing, not even the wrapping element.
        if (items.Count() == 0)
            return;

        this.BeginRecord(StringDecoder.DecodeString(312513250));
        foreach (NameValuePair item in items)
        {
            // Each pair becomes one child element carrying name and value attributes.
            this.BeginRecord(StringDecoder.DecodeString(312809397));
            this.WriteValue(StringDecoder.DecodeString(312649430), item.GetName());
            this.WriteValue(StringDecoder.DecodeString(312808238), item.GetValue());
            this.EndRecord();
        }

        this.EndRecord();
    }

    public void WriteValue(string name, double value)
    {
        // Doubles and floats use the same decoded format string as FormatMatrix, while ints and
        // bools use only the format provider.
        this.WriteValue(name, value.ToString(StringDecoder.DecodeString(312641209), this.package.FormatProvider));
    }

    public void WriteValue(string name, float value)
    {
        this.WriteValue(name, value.ToString(StringDecoder.DecodeString(312641209), this.package.FormatProvider));
    }

    public void WriteValue(string name, int value)
    {
        this.WriteValue(name, value.ToString(this.package.FormatProvider));
    }

    public void WriteValue(string name, bool value)
    {
        this.WriteValue(name, value.ToString(this.package.FormatProvider));
    }

    public void WriteValue(string name, string value)
    {
        this.writer.WriteAttribute(name, value);
    }

    public void WriteValue(string name, TransformMatrix matrix)
    {
        this.WriteValue(name, this.FormatMatrix(matrix));
    }

    public void WriteValue(string name, Enum value)
    {
        this.WriteValue(name, EnumValueMapper.Format(value));
    }

    public void WriteValue(string name, ArgbColor color)
    {
        // The colour's ARGB integer is formatted by ValueConverter2 and placed into a decoded
        // pattern.
        this.WriteValue(name, string.Format(StringDecoder.DecodeString(312515235), ValueConverter2.FormatIntPatternK(color.ToArgb())));
    }

    public void WriteValue(string name, float[] values)
    {
        var builder = new StringBuilder();
        for (int i = 0; i < values.Length; i++)
        {
            // Unlike the element form of float arrays, no format string is passed here, so the
            // same values can come out formatted differently as an attribute.
            builder.Append(values[i].ToString(this.package.FormatProvider));
            if (i != values.Length - 1)
                builder.Append(' ');
        }

        this.WriteValue(name, builder.ToString());
    }

    public void WriteText(string text)
    {
        this.writer.WriteText(text);
    }

    private string FormatMatrix(TransformMatrix matrix)
    {
        // The pattern receives six arguments in the order M11, M12, M21, M22, M31, M32, each
        // formatted with the shared numeric format and provider.
        string pattern = StringDecoder.DecodeString(312809363);
        string format = StringDecoder.DecodeString(312641209);
        return string.Format(
            pattern,
            matrix.M11.ToString(format, this.package.FormatProvider),
            matrix.M12.ToString(format, this.package.FormatProvider),
            matrix.M21.ToString(format, this.package.FormatProvider),
            matrix.M22.ToString(format, this.package.FormatProvider),
            matrix.M31.ToString(format, this.package.FormatProvider),
            matrix.M32.ToString(format, this.package.FormatProvider));
    }
}
