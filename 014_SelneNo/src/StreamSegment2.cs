using System;
using System.IO;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Data stream segment. Used to retrieve helpful information about resource data.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal class StreamSegment2 : DisposableObject
{
    private BinaryReader _binaryReader;

    private Stream _stream;

    private int _offset;

    private int _length;

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamSegment2" /> class.
    /// </summary>
    /// <param name="dataStream">The data stream.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="length">The length.</param>
    public StreamSegment2(Stream dataStream, long offset, long length)
    {
        SetStream(new StreamSegment3(dataStream, null));
        SetOffset((int)offset);
        SetLength((int)length);
    }

    /// <summary>
    /// Gets the data stream.
    /// </summary>
    /// <returns>The data stream.</returns>
    public Stream GetStream()
    {
        return _stream;
    }

    private void SetStream(Stream value)
    {
        _stream = value;
    }

    /// <summary>
    /// Gets the starting position.
    /// </summary>
    /// <returns>The starting position.</returns>
    public int GetOffset()
    {
        return _offset;
    }

    private void SetOffset(int value)
    {
        _offset = value;
    }

    /// <summary>
    /// Gets the length.
    /// </summary>
    /// <returns>The length.</returns>
    public int GetLength()
    {
        return _length;
    }

    private void SetLength(int value)
    {
        _length = value;
    }

    /// <summary>
    /// Determines whether this instance has valid data.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
    /// </returns>
    public bool IsWithinBounds()
    {
        return GetOffset() + GetLength() <= GetStream().Length;
    }

    /// <summary>
    /// Gets the binary reader.
    /// </summary>
    /// <returns></returns>
    public BinaryReader GetReader()
    {
        if (_binaryReader != null)
        {
            return _binaryReader;
        }

        BinaryReader reader = new BinaryReader(GetStream());
        _binaryReader = reader;
        return _binaryReader;
    }

    /// <summary>
    /// Gets or sets SerializableStream. Needs only for serialization.
    /// </summary>
    [JsonProperty]
    internal virtual string SerializableStream
    {
        get
        {
            if (GetLength() < 87040)
            {
                return Convert.ToBase64String(ReadAllBytes());
            }
            else
            {
                using (TempFileStream tempStream = new TempFileStream(StreamMode.Default, false))
                {
                    tempStream.SetLength(GetLength());
                    Stream sourceStream = GetStream();
                    long sourceOffset = GetOffset();
                    TempFileStream destinationStream = tempStream;
                    long destinationOffset = 0;
                    long length = GetLength();
                    DataHelper.Copy(sourceStream, sourceOffset, destinationStream, destinationOffset, length);
                    return StringDecoder.DecodeString(312514608) + tempStream.Name;
                }
            }
        }
        set
        {
            if (value == null)
            {
                return;
            }
            Stream dataStream;
            if (value.StartsWith(StringDecoder.DecodeString(312514608)))
            {
                dataStream = new TempFileStream(value.Replace(StringDecoder.DecodeString(312514608), String.Empty), true, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
            }
            else
            {
                dataStream = new MemoryStream(Convert.FromBase64String(value));
            }
            SetStream(dataStream);
            SetOffset(0);
            SetLength((int)dataStream.Length);
        }
    }

    /// <summary>
    /// Reads all bytes.
    /// </summary>
    /// <returns></returns>
    public byte[] ReadAllBytes()
    {
        return ReadBytes(GetLength());
    }

    /// <summary>
    /// Reads the given count of bytes from the starting position.
    /// </summary>
    /// <param name="count">The count.</param>
    /// <returns></returns>
    private byte[] ReadBytes(int count)
    {
        byte[] data = new byte[count];
        GetStream().Position = GetOffset();
        // Reads repeat until the array is full or the stream ends; any unread rest stays zero.
        int read = 0;
        while (read < data.Length)
        {
            int n = GetStream().Read(data, read, data.Length - read);
            if (n <= 0)
            {
                break;
            }

            read += n;
        }

        return data;
    }

    public override string ToString()
    {
        const int count = 1024 * 1024;
        var length = Math.Min(GetLength(), count);
        var data = ReadBytes(length);
        return System.Text.Encoding.UTF8.GetString(data);
    }
}
