/*
 * Groups unrelated helpers that share no state. Two style-property descriptors report a name, a
 * CssProperty, whether the property is inherited, an initial value and a static table of named
 * values. A Base64 reader splits encoded text into lines of at most 76 characters. A resource
 * class loads a header, an optional trailer and content from a stream, then writes the content
 * back after optional unmasking and font building. A serializer writes and reads Pen objects field
 * by field, and a codec stores points as pairs of 16-bit integers.
 */
using SelneNo;

internal sealed class TextCombineUprightProperty : TypeNameReader
{
    /// <summary>
    /// Filled once by the static constructor and shared by every instance, because GetKnownTypes
    /// returns this same object rather than a copy.
    /// </summary>
    private static Registry<ValueBase> s_knownTypes;

    static TextCombineUprightProperty()
    {
        s_knownTypes = new Registry<ValueBase>();
        // Each ceqf call pairs a decoded string with a catalog value; the first pair uses the same
        // value that InitialValue returns.
        s_knownTypes.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
        s_knownTypes.ceqf(StringDecoder.DecodeString(312695487), ValueCatalog.StandardProperties.bvmk);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string Name()
    {
        return StringDecoder.DecodeString(312675871);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty Orientation()
    {
        return CssProperty.TextCombineUpright;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return true;
    }

    public override ValueBase InitialValue()
    {
        return ValueCatalog.StandardProperties.bvjh;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return s_knownTypes;
    }
}

internal sealed class BorderLeftStyleProperty : NamedValueReader
{
    /// <summary>
    /// Shared table built once per type; GetLookup hands out this instance, so any change made
    /// through it is seen by all callers.
    /// </summary>
    private static Registry<ValueBase> s_lookup;

    static BorderLeftStyleProperty()
    {
        s_lookup = new Registry<ValueBase>();
        // Ten entries are registered, and the first one uses the same decoded string and value as
        // the first entry in TextCombineUprightProperty.
        s_lookup.ceqf(StringDecoder.DecodeString(312695084), ValueCatalog.StandardProperties.bvjh);
        s_lookup.ceqf(StringDecoder.DecodeString(312694801), ValueCatalog.StandardProperties.bvnb);
        s_lookup.ceqf(StringDecoder.DecodeString(312695716), ValueCatalog.StandardProperties.bvnc);
        s_lookup.ceqf(StringDecoder.DecodeString(312695699), ValueCatalog.StandardProperties.bvnd);
        s_lookup.ceqf(StringDecoder.DecodeString(312695672), ValueCatalog.StandardProperties.bvne);
        s_lookup.ceqf(StringDecoder.DecodeString(312695737), ValueCatalog.StandardProperties.bvnf);
        s_lookup.ceqf(StringDecoder.DecodeString(312695626), ValueCatalog.StandardProperties.bvng);
        s_lookup.ceqf(StringDecoder.DecodeString(312695652), ValueCatalog.StandardProperties.bvnh);
        s_lookup.ceqf(StringDecoder.DecodeString(312695647), ValueCatalog.StandardProperties.bvni);
        s_lookup.ceqf(StringDecoder.DecodeString(312695635), ValueCatalog.StandardProperties.bvnj);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string Name()
    {
        return StringDecoder.DecodeString(312701635);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty Orientation()
    {
        return CssProperty.BorderLeftStyle;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    public override ValueBase InitialValue()
    {
        return ValueCatalog.StandardProperties.bvjh;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return s_lookup;
    }

    public override ValueBase ComputeValue(IDocumentContainer container, ParseContext context, string name, ItemTable items, ValueBase value, int index)
    {
        // The test is reference equality, so only the exact bvkw instance is replaced by bvjh,
        // which is also the initial value; any other value, even an equal one, goes to the base
        // class.
        if (object.ReferenceEquals(value, ValueCatalog.StandardProperties.bvkw))
        {
            return ValueCatalog.StandardProperties.bvjh;
        }

        return base.ComputeValue(container, context, name, items, value, index);
    }
}

/// <summary>
/// Holds the whole Base64 text in memory and hands it out in slices, with _position marking where
/// the next slice starts.
/// </summary>
internal sealed class Base64ChunkReader
{
    private readonly string _encoded;
    private int _position;

    public Base64ChunkReader(byte[] data, int offset, int length)
    {
        _encoded = System.Convert.ToBase64String(data, offset, length);
    }

    public string NextChunk()
    {
        // The last slice may be shorter than 76 characters; once the end is reached, the length is
        // zero and an empty string comes back.
        int length = System.Math.Min(76, _encoded.Length - _position);
        string chunk = _encoded.Substring(_position, length);
        _position = _position + length;
        return chunk;
    }

    public bool IsAtEnd()
    {
        return _position >= _encoded.Length;
    }

    /// <summary>
    /// For example, 114 bytes encode to 152 characters, giving two 76-character lines and one
    /// separator. Empty input still appends one empty chunk and returns an empty string, and the
    /// separator never follows the last line.
    /// </summary>
    public static string ToLineWrappedBase64(byte[] data, string separator)
    {
        Base64ChunkReader reader = new Base64ChunkReader(data, 0, data.Length);
        System.Text.StringBuilder builder = new System.Text.StringBuilder();

        while (true)
        {
            builder.Append(reader.NextChunk());

            // The end check runs after appending, so a separator goes only between lines and never
            // at the end.
            if (reader.IsAtEnd())
            {
                break;
            }

            builder.Append(separator);
        }

        return builder.ToString();
    }
}

internal sealed class PackedResource
{
    public ResourceHeader Header;
    /// <summary>
    /// Stays null unless both category fields checked in Load equal 2.
    /// </summary>
    public byte[] Trailer;
    public byte[] Content;

    public PackedResource(System.IO.Stream stream)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312651105), StringDecoder.DecodeString(312677130));
        }

        Header = new ResourceHeader();
        Load(stream);
    }

    public PackedResource(string path)
    {
        if (path == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312651036), StringDecoder.DecodeString(312651066));
        }

        // The file is closed when loading finishes, so the object keeps only the bytes it has
        // read.
        using (System.IO.Stream stream = System.IO.File.OpenRead(path))
        {
            Header = new ResourceHeader();
            Load(stream);
        }
    }

    public void Save(System.IO.Stream stream)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312650954), StringDecoder.DecodeString(312650982));
        }

        // Works on a copy, so unmasking leaves Content unchanged and Save can be called again with
        // the same result.
        byte[] data = new byte[Content.Length];
        System.Buffer.BlockCopy(Content, 0, data, 0, Content.Length);

        // Unmasking runs before font building, so when both flags are set the builder receives
        // unmasked bytes.
        if ((Header.GetFormat() & (ImageFormat3)0x10000000) == (ImageFormat3)0x10000000)
        {
            Unmask(data);
        }

        if ((Header.GetFormat() & (ImageFormat3)0x4) == (ImageFormat3)0x4)
        {
            data = BuildFont(data);
        }

        stream.Write(data, 0, data.Length);
    }

    public void Save(string path)
    {
        if (path == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312651003), StringDecoder.DecodeString(312650902));
        }

        using (System.IO.Stream stream = System.IO.File.Create(path))
        {
            Save(stream);
        }
    }

    private void Load(System.IO.Stream stream)
    {
        // The reader is not disposed, so the caller's stream stays open after loading.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        Header.Read(reader);

        // The trailer, when present, sits between the header and the content, so it must be read
        // first for the content read to start at the right place.
        if (Header.GetCategory().book == 2)
        {
            if (Header.GetCategory().boom == 2)
            {
                Trailer = reader.ReadBytes((int)Header.GetTrailerValue());
            }
        }

        // The header length is cast to int, and ReadBytes returns fewer bytes if the stream ends
        // early.
        Content = reader.ReadBytes((int)Header.GetContentLength());
    }

    private static void Unmask(byte[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            // XOR with the same byte undoes itself, so running this twice restores the input.
            data[i] = (byte)(data[i] ^ 0x50);
        }
    }

    private static byte[] BuildFont(byte[] data)
    {
        FontFileBuilder builder = new FontFileBuilder(new SplitImageData(data));
        return builder.BuildFont();
    }
}

internal sealed class PenSerializer : IBinarySerializer
{
    public void WriteObject(object value, System.IO.BinaryWriter writer)
    {
        // The leading flag lets a null pen round-trip, because ReadObject returns null when it
        // reads false.
        writer.Write(value != null);

        if (value == null)
        {
            return;
        }

        Pen pen = (Pen)value;

        writer.Write(pen.Width);
        writer.Write((int)pen.StartCap);
        writer.Write((int)pen.EndCap);
        writer.Write((int)pen.DashCap);
        writer.Write((int)pen.LineJoin);

        // Nested values are delegated to serializers looked up by type, so the byte layout depends
        // on those serializers as well.
        IBinarySerializer capSerializer = ConverterRegistry.Resolve(typeof(CustomLineCap));
        capSerializer.WriteObject(pen.CustomStartCap, writer);
        capSerializer.WriteObject(pen.CustomEndCap, writer);

        writer.Write(pen.MiterLimit);
        writer.Write((int)pen.Alignment);

        ConverterRegistry.Resolve(typeof(Matrix)).WriteObject(pen.Transform, writer);

        writer.Write((int)pen.PenType);
        ObjectSerializer.WriteObject(pen.Brush, typeof(Brush), writer);

        writer.Write((int)pen.DashStyle);
        writer.Write(pen.DashOffset);

        IBinarySerializer arraySerializer = ConverterRegistry.Resolve(typeof(float[]));
        arraySerializer.WriteObject(pen.DashPattern, writer);
        arraySerializer.WriteObject(pen.CompoundArray, writer);
    }

    public object ReadObject(System.IO.BinaryReader reader)
    {
        // Fields must be read in exactly the order WriteObject wrote them, since nothing in the
        // stream marks field boundaries.
        if (!reader.ReadBoolean())
        {
            return null;
        }

        Pen pen;
        Matrix transform;
        float[] dashPattern;

        float width = reader.ReadSingle();
        LineCap startCap = (LineCap)reader.ReadInt32();
        LineCap endCap = (LineCap)reader.ReadInt32();
        DashCap dashCap = (DashCap)reader.ReadInt32();
        LineJoin lineJoin = (LineJoin)reader.ReadInt32();

        IBinarySerializer capSerializer = ConverterRegistry.Resolve(typeof(CustomLineCap));
        CustomLineCap customStartCap = (CustomLineCap)capSerializer.ReadObject(reader);
        CustomLineCap customEndCap = (CustomLineCap)capSerializer.ReadObject(reader);

        float miterLimit = reader.ReadSingle();
        PenAlignment alignment = (PenAlignment)reader.ReadInt32();

        transform = (Matrix)ConverterRegistry.Resolve(typeof(Matrix)).ReadObject(reader);

        // PenType
        reader.ReadInt32();

        Brush brush = (Brush)ObjectSerializer.ReadObject(typeof(Brush), reader);
        DashStyle dashStyle = (DashStyle)reader.ReadInt32();
        float dashOffset = reader.ReadSingle();

        IBinarySerializer arraySerializer = ConverterRegistry.Resolve(typeof(float[]));
        dashPattern = (float[])arraySerializer.ReadObject(reader);
        float[] compoundArray = (float[])arraySerializer.ReadObject(reader);

        // Built from the brush and width, with the other settings applied in the initializer.
        pen = new Pen(brush, width)
        {
            StartCap = startCap, EndCap = endCap, DashCap = dashCap, LineJoin = lineJoin,
            CustomStartCap = customStartCap, CustomEndCap = customEndCap, MiterLimit = miterLimit,
            Alignment = alignment, DashStyle = dashStyle, DashOffset = dashOffset,
            CompoundArray = compoundArray
        };

        // A null transform or dash pattern is skipped, so the new pen keeps its own default for
        // that setting.
        if (transform != null)
        {
            pen.Transform = transform;
        }

        if (dashPattern != null)
        {
            pen.DashPattern = dashPattern;
        }

        return pen;
    }
}

internal static class CompressedPointCodec
{
    /// <summary>
    /// Each point takes 4 bytes, two Int16 values for X then Y, so count points consume count * 4
    /// bytes.
    /// </summary>
    public static PointF[] ReadPoints(int count, System.IO.BinaryReader reader)
    {
        PointF[] points = new PointF[count];

        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new PointF(reader.ReadInt16(), reader.ReadInt16());
        }

        return points;
    }

    public static void WritePoints(PointF[] points, System.IO.BinaryWriter writer)
    {
        for (int i = 0; i < points.Length; i++)
        {
            // The cast to short drops the fractional part toward zero, so 3.7 is written as 3 and
            // read back as 3.
            writer.Write((short)points[i].X);
            writer.Write((short)points[i].Y);
        }
    }

    /// <summary>
    /// end must not be less than start, because end - start sets the array length; reading begins
    /// start points past the reader's current position.
    /// </summary>
    public static PointF[] ReadPoints(int start, int end, System.IO.BinaryReader reader)
    {
        PointF[] points = new PointF[end - start];

        if (start > 0)
        {
            // The seek is relative to the current position and skips start * 4 bytes, so start 3
            // skips 12 bytes.
            reader.BaseStream.Seek((long)start << 2, System.IO.SeekOrigin.Current);
        }

        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new PointF(reader.ReadInt16(), reader.ReadInt16());
        }

        return points;
    }

    public static void WritePoints(PointF[] points, int offset, System.IO.BinaryWriter writer)
    {
        if (offset > 0)
        {
            // A positive offset is rejected, while zero or a negative offset writes the whole
            // array from its first point.
            throw new System.NotSupportedException();
        }

        WritePoints(points, writer);
    }
}
