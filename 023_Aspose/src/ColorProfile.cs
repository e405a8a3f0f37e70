/*
 * Holds a colour profile as a stream plus a writable flag, and BuildRecord wraps both in a
 * ByteBuffer. The parameterless constructor starts with an empty writable MemoryStream, while
 * passing only a stream marks the profile read-only. For serialization, SerializedBytes carries
 * the content when the stream is or wraps a MemoryStream, and SerializedStream carries it
 * otherwise, so at most one of them is non-null.
 */
using System.IO;

[ArrayLayout(ClassKind.Sealed)]
internal sealed class ColorProfile : RecordBase3
{
    [Length(Limit = 1)]
    private bool isWritable;
    private Stream stream;

    [ConstructorMarker]
    public ColorProfile()
      : this((Stream)new MemoryStream(), true)
    {
    }

    public ColorProfile(Stream stream)
      : this(stream, false)
    {
    }

    public ColorProfile(Stream stream, bool isWritable)
    {
        this.stream = stream;
        this.isWritable = isWritable;
    }

    public Stream GetStream()
    {
        return this.stream;
    }

    internal void SetStream(Stream stream)
    {
        this.stream = stream;
    }

    public bool IsWritable()
    {
        return this.isWritable;
    }

    [Length(Limit = 2)]
    private byte[] SerializedBytes
    {
        get
        {
            // ToArray copies the whole buffer regardless of the stream position.
            MemoryStream memory = this.stream as MemoryStream;
            if (memory != null)
                return memory.ToArray();
            if (this.stream is StreamHandle)
            {
                memory = ((StreamHandle)this.stream).ATiFVe9lMgvnNNhblzGNL2() as MemoryStream;
                if (memory != null)
                    return memory.ToArray();
            }
            return (byte[])null;
        }
        set
        {
            if (value == null)
                return;
            // The array is wrapped without copying and cannot grow, and the writable flag makes
            // the stream of a read-only profile reject writes.
            this.stream = (Stream)new MemoryStream(value, 0, value.Length, this.isWritable);
            if (this.stream == null)
                return;
            StreamHandle handle = (StreamHandle)null;
            if (StreamHandle.d((object)this.stream, out handle))
                handle.ATiFoWpFD4Jj1I8kYquo08SNL11CQpd7();
            else
                handle = ResourcePool.d().bNiFd(this.stream);
            // Both branches leave a StreamHandle in the field.
            this.stream = handle;
        }
    }

    [Length(Limit = 3)]
    private Stream SerializedStream
    {
        get
        {
            if (this.stream is MemoryStream)
                return (Stream)null;
            if (this.stream is StreamHandle && ((StreamHandle)this.stream).ATiFVe9lMgvnNNhblzGNL2() is MemoryStream)
                return (Stream)null;
            return this.stream;
        }
        set
        {
            // MemoryStream values are left to SerializedBytes, and a null value keeps the current
            // stream.
            if (value == null || value is MemoryStream)
                return;
            this.stream = value;
        }
    }

    public override ByteBuffer BuildRecord()
    {
        return new ByteBuffer(this.stream, this.isWritable);
    }
}
