/// <summary>
/// Container for large objects references instead real object in memory
/// </summary>
[Configuration(FormatKind.Serialized)]
internal class EmbeddedTextStore : global::SelneNo.DisposableObject
{
    /// <summary>
    /// Created by the first GetReader call and returned by every later one.
    /// </summary>
    private global::System.IO.BinaryReader reader;
    private global::System.IO.Stream stream;
    /// <summary>
    /// offset and length mark the stored range inside stream; both are kept as int.
    /// </summary>
    private int offset;
    private int length;
    public EmbeddedTextStore(global::System.IO.Stream source, long offset, long length)
    {
        // The source is wrapped in a RangeStream, and the offset and length given are cast to int.
        SetStream(new RangeStream(source, null));
        SetOffset((int)offset);
        SetLength((int)length);
        return ;
    }

    /// <summary>
    /// Takes the source's current position as the start of the range.
    /// </summary>
    public EmbeddedTextStore(global::System.IO.Stream source, int length) : this(source, source.Position, (long)length)
    {
    }

    [DefaultConstructor]
    protected EmbeddedTextStore()
    {
    }

    public global::System.IO.Stream GetStream()
    {
        return stream;
    }

    private void SetStream(global::System.IO.Stream value)
    {
        stream = value;
        return ;
    }

    public int GetOffset()
    {
        return offset;
    }

    private void SetOffset(int value)
    {
        offset = value;
        return ;
    }

    public int GetLength()
    {
        return length;
    }

    private void SetLength(int value)
    {
        length = value;
        return ;
    }

    public bool HasValidRange()
    {
        // True when the range ends at or before the end of the stream: offset 10 with length 20 on
        // a 25-byte stream gives 30 > 25 and so false.
        return GetOffset() + GetLength() <= GetStream().Length;
    }

    public global::System.IO.BinaryReader GetReader()
    {
        if (reader != null)
        {
            return reader;
        }

        return reader = new global::System.IO.BinaryReader(GetStream());
    }

    /// <summary>
    /// Text form of the stored bytes; the getter produces it and the setter rebuilds the stream and
    /// range from it.
    /// </summary>
    [Serialized]
    internal virtual string Text
    {
        get
        {
            string text;
            
            // Up to 87040 bytes the data is written as Base64; larger content is copied to a
            // temporary file and the text becomes a prefixed file name instead of the content.
            if (GetLength() < 87040)
            {
                text = global::System.Convert.ToBase64String(ReadBytes());
            }
            else
            {
                // The temporary file is disposed in the finally block once the range has been
                // copied; only its name, after the prefix, goes into the text.
                TempFileStream tempFile = new TempFileStream(fuf.None, false);
                
                try
                {
                    tempFile.SetLength((long)GetLength());
                    GeneralUtils.CopyStreamRange(GetStream(), (long)GetOffset(), tempFile, 0L, (long)GetLength());
                    text = StringTable.GetString(1522909570) + tempFile.Name;
                }
                finally
                {
                    ((global::System.IDisposable)tempFile).Dispose();
                }
            }

            return text;
        }
        set
        {
            // A null value is ignored and leaves the current stream and range as they are.
            if (value == null)
            {
                return ;
            }

            global::System.IO.Stream source;
            
            // A prefixed value reopens the named temporary file; any other value is the data
            // itself, as Base64.
            if (value.StartsWith(StringTable.GetString(1522909570)))
            {
                source = new TempFileStream(value.Replace(StringTable.GetString(1522909570), string.Empty), true, global::System.IO.FileMode.OpenOrCreate, global::System.IO.FileAccess.ReadWrite, global::System.IO.FileShare.None);
            }
            else
            {
                source = new global::System.IO.MemoryStream(global::System.Convert.FromBase64String(value));
            }

            // After setting, the range covers the whole new stream from offset 0.
            SetStream(source);
            SetOffset(0);
            SetLength((int)source.Length);
            return ;
        }
    }

    public byte[] ReadBytes()
    {
        return ReadBytes(GetLength());
    }

    public override string ToString()
    {
        // Only the first 1048576 bytes of the range, or fewer when the range is shorter, are
        // decoded as UTF-8 text.
        int count = 1048576;
        count = global::System.Math.Min(GetLength(), count);
        byte[] bytes = ReadBytes(count);
        return global::System.Text.Encoding.UTF8.GetString(bytes);
    }

    private byte[] ReadBytes(int count)
    {
        byte[] bytes = new byte[count];
        // Each read seeks to the start of the range first, so the result does not depend on where
        // earlier reads left the stream.
        GetStream().Position = (long)GetOffset();
        // Reads repeat until the array is full or the stream ends; any unread rest stays zero.
        int read = 0;
        while (read < bytes.Length)
        {
            int n = GetStream().Read(bytes, read, bytes.Length - read);
            if (n <= 0)
            {
                break;
            }

            read += n;
        }

        return bytes;
    }
}
