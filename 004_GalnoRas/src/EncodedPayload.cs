using System;
using System.Text;

/// <summary>
/// Base for encoded string data that is located in a TrueType stream by offset and size.
/// </summary>
internal abstract class EncodedPayload
{
    private uint start;
    private uint count;
    /// <summary>
    /// Stays null until ApplyOffset has run.
    /// </summary>
    private byte[] data;

    public abstract Encoding GetEncoding();

    /// <summary>
    /// Offset and size are stored as given, and nothing is read from the stream yet.
    /// </summary>
    protected EncodedPayload(uint offset,  uint size)
    {
        this.SetStart(offset);
        SetCount(size);
    }

    /// <summary>
    /// Initial byte position of the string
    /// </summary>
    public uint GetStart()
    {
        EncodedPayload t = this;
        return t.start;
    }

    /// <summary>
    /// Initial byte position of the string
    /// </summary>
    private void SetStart(uint offset)
    {
        this.start = offset;
    }

    /// <summary>
    /// Byte size of the string data
    /// </summary>
    public uint GetCount()
    {
        EncodedPayload t = this;
        return t.count;
    }

    /// <summary>
    /// Byte size of the string data
    /// </summary>
    private void SetCount(uint size)
    {
        this.count = size;
    }

    /// <summary>
    /// The string data.
    /// </summary>
    public byte[] GetData()
    {
        EncodedPayload t = this;
        return t.data;
    }

    /// <summary>
    /// The string data.
    /// </summary>
    private void SetData(byte[] value)
    {
        this.data = value;
    }

    /// <summary>
    /// Applies the specified value to each of the specified items and reads their data from the reader.
    /// </summary>
    /// <param name="value">The integer value to sum.</param>
    /// <param name="items">The array of the <see cref="EncodedPayload" /> objects.</param>
    /// <param name="reader">The reader to read from.</param>
    public static void ApplyOffsetAll(long value, EncodedPayload[] items, TrueTypeReader reader)
    {
        // Every item reads through the same reader with the same base value. An empty array does
        // nothing, and a null array throws.
        foreach (var i in items)
        {
            i.ApplyOffset(value, reader);
        }
    }

    /// <summary>
    /// Applies the specified value to the current instance and reads its data from the reader.
    /// </summary>
    /// <param name="value">The integer value to sum.</param>
    /// <param name="reader">The reader to read from.</param>
    public void ApplyOffset(long value, TrueTypeReader reader)
    {
        // The uint start widens to long before the addition, so the sum cannot wrap.
        this.SetData(reader.ReadBytesAt(value + this.GetStart(), this.GetCount()));
    }
}
