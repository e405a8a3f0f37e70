using System;
using System.IO;

/// <summary>
/// Print-style record; every setter marks the record ready only when the stored value actually
/// changes.
/// </summary>
internal sealed class PrintStyleRecord : ReadableLoaderBase
{
    private ushort top;
    private ushort left;
    private ushort bottom;
    private ushort right;
    private byte depth;
    private byte channels;
    private byte mode;
    private byte flags;
    /// <summary>
    /// Defaults to a one-byte payload, meeting the non-empty rule that SetPayload enforces.
    /// </summary>
    private byte[] payload = new byte[] { 32 };

    public PrintStyleRecord()
    {
    }

    public PrintStyleRecord(ushort top, ushort left, ushort bottom, ushort right, byte depth, byte channels, byte mode, byte flags, byte[] payload)
    {
        this.top = top;
        this.left = left;
        this.bottom = bottom;
        this.right = right;
        this.depth = depth;
        this.channels = channels;
        this.mode = mode;
        this.flags = flags;
        this.payload = payload;
    }

    public byte Mode()
    {
        return mode;
    }

    public void SetMode(byte value)
    {
        if (mode != value)
        {
            mode = value;
            SetReady(true);
        }
    }

    public byte Flags()
    {
        return flags;
    }

    public void SetFlags(byte value)
    {
        if (flags != value)
        {
            flags = value;
            SetReady(true);
        }
    }

    public byte Depth()
    {
        return depth;
    }

    public void SetDepth(byte value)
    {
        if (depth != value)
        {
            depth = value;
            SetReady(true);
        }
    }

    public byte Channels()
    {
        return channels;
    }

    public void SetChannels(byte value)
    {
        if (channels != value)
        {
            channels = value;
            SetReady(true);
        }
    }

    public ushort Top()
    {
        return top;
    }

    public void SetTop(ushort value)
    {
        if (top != value)
        {
            top = value;
            SetReady(true);
        }
    }

    public ushort Left()
    {
        return left;
    }

    public void SetLeft(ushort value)
    {
        if (left != value)
        {
            left = value;
            SetReady(true);
        }
    }

    public ushort Bottom()
    {
        return bottom;
    }

    public void SetBottom(ushort value)
    {
        if (bottom != value)
        {
            bottom = value;
            SetReady(true);
        }
    }

    public ushort Right()
    {
        return right;
    }

    public void SetRight(ushort value)
    {
        if (right != value)
        {
            right = value;
            SetReady(true);
        }
    }

    public byte[] Payload()
    {
        return payload;
    }

    public void SetPayload(byte[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923687647));
        }

        // An empty payload is refused; the payload must hold at least one byte.
        if (value.Length < 1)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923687626), ResourceStrings2.GetString(-923687621));
        }

        // Compares by reference, so passing the same array after editing its contents does not
        // mark the record ready.
        if (value != payload)
        {
            payload = value;
            SetReady(true);
        }
    }

    public override void WriteTo(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923687197));
        }

        // Fixed three-byte header precedes the fields; the order of the writes defines the layout
        // readers expect.
        stream.WriteByte(33);
        stream.WriteByte(1);
        stream.WriteByte(12);

        // BitConverter uses machine byte order, which is little-endian on .NET Framework targets;
        // each ushort takes exactly two bytes.
        byte[] bytes = BitConverter.GetBytes(top);
        stream.Write(bytes, 0, 2);
        bytes = BitConverter.GetBytes(left);
        stream.Write(bytes, 0, 2);
        bytes = BitConverter.GetBytes(bottom);
        stream.Write(bytes, 0, 2);
        bytes = BitConverter.GetBytes(right);
        stream.Write(bytes, 0, 2);

        // Four single-byte fields follow the four bounds, then the payload written through the
        // default codec.
        stream.WriteByte(depth);
        stream.WriteByte(channels);
        stream.WriteByte(mode);
        stream.WriteByte(flags);

        CodecFactory2.CreateCodec(BufferKind.Default).Write(payload, stream);
    }
}
