/// <summary>
/// Reads box headers from a big-endian stream: a 4-byte length, a 4-byte type and, when needed, a
/// 64-bit extended length, throwing Jpeg2000Exception on short reads. Read stores the box length in
/// boxLength before calling the subclass's CreateReader, which can use ReadExtendedLength to turn
/// it into a payload size. Three plain data holders with get/set pairs and no logic follow.
/// </summary>
internal abstract class Jpeg2000BoxReader
{
    protected long boxLength;

    protected abstract LengthPrefixedBlock CreateReader(System.IO.Stream stream);

    public static FormatSignature ReadBoxType(System.IO.Stream stream)
    {
        // Skips the length field without reading it, so the stream must be at a box start;
        // afterwards it sits just after the type.
        stream.Seek(4, System.IO.SeekOrigin.Current);

        byte[] buffer = new byte[4];

        if (buffer.Length != stream.Read(buffer, 0, buffer.Length))
        {
            throw new ZenviNor.CadExceptions.ImageFormats.Jpeg2000Exception(string.Format(ResourceStrings2.GetString(-923673750), buffer.Length));
        }

        return (FormatSignature)BigEndianConverter.ReadInt32BigEndian(buffer, 0);
    }

    public LengthPrefixedBlock Read(System.IO.Stream stream)
    {
        // boxLength is set first so that it is available to the CreateReader override.
        boxLength = ReadBoxLength(stream);
        return CreateReader(stream);
    }

    private long ReadBoxLength(System.IO.Stream stream)
    {
        byte[] buffer = new byte[4];

        if (buffer.Length != stream.Read(buffer, 0, buffer.Length))
        {
            throw new ZenviNor.CadExceptions.ImageFormats.Jpeg2000Exception(string.Format(ResourceStrings2.GetString(-923673750), buffer.Length));
        }

        // Read as unsigned, so lengths up to 4294967295 stay positive in the long.
        return BigEndianConverter.ReadUInt32BigEndian(buffer, 0);
    }

    protected static long ReadExtendedLength(System.IO.Stream stream, ref long length)
    {
        // Skips the type field, leaving the stream at the extended length or at the payload.
        stream.Seek(4, System.IO.SeekOrigin.Current);

        int headerLength = ConstantTable.HeaderLength;

        // A length of 1 means a 64-bit length follows; it replaces the short length, and the
        // header size becomes ConstantTable.BlockLength.
        if (length == 1)
        {
            byte[] buffer = new byte[ConstantTable.HeaderLength];

            if (buffer.Length != stream.Read(buffer, 0, buffer.Length))
            {
                throw new ZenviNor.CadExceptions.ImageFormats.Jpeg2000Exception(string.Format(ResourceStrings2.GetString(-923673750), buffer.Length));
            }

            length = BigEndianConverter.ReadInt64BigEndian(buffer, 0);
            headerLength = ConstantTable.BlockLength;
        }
        else if (length == 0)
        {
            // A length of 0 means the box runs to the end of the stream. Adding HeaderLength
            // cancels the subtraction below, so 992 bytes remaining returns 992.
            length = stream.Length - stream.Position + ConstantTable.HeaderLength;
        }

        // Returns the payload size, which is the box length minus its header.
        return length - headerLength;
    }
}

internal sealed class ResourceHolder6 : ObjectBase
{
    private int revision;
    private ClipHandle owner;
    private LayoutWriter source;

    public int GetRevision()
    {
        return revision;
    }

    public void SetRevision(int value)
    {
        revision = value;
    }

    public ClipHandle GetOwner()
    {
        return owner;
    }

    public void SetOwner(ClipHandle value)
    {
        owner = value;
    }

    public LayoutWriter GetSource()
    {
        return source;
    }

    public void SetSource(LayoutWriter value)
    {
        source = value;
    }
}

internal sealed class DrawingStyle : ShapeBase2
{
    private ZenviNor.Point position;
    private int index;

    private float opacity;
    private float scale;

    public ZenviNor.Point GetPosition()
    {
        return position;
    }

    public void SetPosition(ZenviNor.Point value)
    {
        position = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public float GetOpacity()
    {
        return opacity;
    }

    public void SetOpacity(float value)
    {
        opacity = value;
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float value)
    {
        scale = value;
    }
}

/// <summary>
/// As a struct it is copied by value, but copies share the payload and samples arrays.
/// </summary>
internal struct PixelBuffer4
{
    private int version;
    private byte[] payload;
    private short[] samples;

    public int GetVersion()
    {
        return version;
    }

    public void SetVersion(int value)
    {
        version = value;
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    public void SetPayload(byte[] value)
    {
        payload = value;
    }

    public short[] GetSamples()
    {
        return samples;
    }

    public void SetSamples(short[] value)
    {
        samples = value;
    }
}
