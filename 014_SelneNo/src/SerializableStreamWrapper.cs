/*
 * Wraps a Stream for Json.NET opt-in serialization, where only SerializableStream is written: the
 * whole stream as a byte array. Deserializing writes those bytes into a temporary file stream. It
 * then either bumps the reference count of an existing StreamWrapper or loads the stream through
 * ImageStreamCache. Read calls go to the inherited substream when one is set, otherwise to
 * InnerStream.
 */
using System.IO;
using System.Text;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SerializableStreamWrapper : StreamReaderBase
{
    /// <summary>
    /// Not marked JsonProperty, so under OptIn it is never serialized directly.
    /// </summary>
    public Stream InnerStream;

    private long length;

    [JsonProperty]
    private protected byte[] SerializableStream
    {
        get
        {
            if (InnerStream == null)
            {
                return null;
            }

            // The buffer spans the full length, but ReadFully takes an int count, so the stream
            // must fit in int range.
            var array = new byte[InnerStream.Length];
            // The caller's position is saved and restored so that serializing does not move the
            // read cursor.
            var position = InnerStream.Position;
            InnerStream.Position = 0L;
            StreamHelpers2.ReadFully(InnerStream, array, 0, (int)InnerStream.Length);
            InnerStream.Position = position;
            return array;
        }
        set
        {
            if (value != null)
            {
                InnerStream = new TempFileStream();
                InnerStream.Write(value, 0, value.Length);
                if (InnerStream != null)
                {
                    StreamWrapper wrapper = null;
                    // An existing StreamWrapper is reused with one more reference; otherwise
                    // ImageStreamCache loads the stream.
                    if (StreamWrapper.TryUnwrap(InnerStream, out wrapper))
                    {
                        wrapper.IncrementReferenceCount();
                    }
                    else
                    {
                        wrapper = ImageStreamCache.GetInstance()
                            .LoadImage(InnerStream);
                    }

                    InnerStream = wrapper;
                    length = InnerStream.Length;
                }
            }
        }
    }

    public SerializableStreamWrapper(Stream stream)
    {
        InnerStream = stream;
        // The stream must be non-null and must support Length, which is read at once.
        length = InnerStream.Length;
    }

    public override bool IsEndOfData()
    {
        return InnerStream != null;
    }

    public override int CopyRange(long offset, long origin)
    {
        if (substream != null)
        {
            return substream.CopyRange(offset, origin);
        }

        // origin is cast to SeekOrigin, so 0, 1 and 2 mean Begin, Current and End. The new
        // position is returned truncated to int.
        return (int)InnerStream.Seek(offset, (SeekOrigin)origin);
    }

    public override long GetSize()
    {
        if (substream != null)
        {
            return substream.GetSize();
        }

        return InnerStream.Position;
    }

    public override ulong GetOffset()
    {
        return (ulong)InnerStream.Length;
    }

    public override int GetTag()
    {
        if (substream != null)
        {
            return substream.GetTag();
        }

        // Stream.ReadByte returns -1 at end of stream.
        return InnerStream.ReadByte();
    }

    /// <summary>
    /// ASCII GetMaxByteCount returns count+1, but only count bytes are consumed and decoded.
    /// </summary>
    public override string ReadText(ref string text, int count, Stream source)
    {
        if (substream != null)
        {
            return substream.ReadText(ref text, count, source);
        }

        var aSCII = Encoding.ASCII;
        var array = new byte[aSCII.GetMaxByteCount(count)];
        InnerStream.Read(array, 0, count);
        // Encoding.ASCII decodes any byte above 127 as '?'.
        text = aSCII.GetString(array, 0, count);
        return text;
    }

    public override bool IsAtEnd()
    {
        if (substream != null)
        {
            return substream.IsAtEnd();
        }

        // Compares position and length on each call, so it reflects writes or seeks made since
        // construction.
        return InnerStream.Position == InnerStream.Length;
    }
}
