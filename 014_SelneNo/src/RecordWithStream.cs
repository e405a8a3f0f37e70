/*
 * Record whose data is the content of a memory stream. The length is captured when the stream is
 * set, and the serialized Data property carries the bytes themselves.
 */
using global::System.IO;

[Configuration(FormatKind.Fields)]
[Label]
internal sealed class RecordWithStream : BinaryRecord
{
    private MemoryStream stream;

    [Serialized]
    private int length;

    [DefaultConstructor]
    public RecordWithStream()
    {
        SetFlags(1039);
    }

    public MemoryStream GetStream()
    {
        return stream;
    }

    public void SetStream(MemoryStream value)
    {
        stream = value;
        // length is updated only here, so later changes to the stream do not affect GetDataLength
        // or how many bytes WriteData writes.
        length = 0;
        if (stream != null)
        {
            length = (int)stream.Length;
        }
    }

    [Serialized]
    private byte[] Data
    {
        get
        {
            if (stream != null)
            {
                return stream.ToArray();
            }
            return null;
        }
        set
        {
            // A null value keeps the current stream, and length is left untouched because it is
            // serialized separately.
            if (value != null)
            {
                stream = new MemoryStream(value);
            }
        }
    }

    public override int GetDataLength()
    {
        return length;
    }

    public override int GetFixedLength()
    {
        return 5;
    }

    protected override void WriteData(SelneNo.StreamContainer container)
    {
        if (stream != null)
        {
            // Copies length bytes from the start of the stream, whatever its current position.
            byte[] dataArray = new byte[length];
            stream.Position = 0L;
            stream.Read(dataArray, 0, length);
            container.Write(dataArray);
        }
    }
}
