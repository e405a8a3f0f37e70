using System;
using System.IO;

/// <summary>
/// Writes a data block preceded by a fixed header.
/// </summary>
internal sealed class HeaderedBlobWriter : BlockSerializerBase
{
    private byte[] data;
    private byte marker;
    private byte channel;

    /// <summary>
    /// Initializes a new instance of the <see cref="HeaderedBlobWriter"/> class.
    /// </summary>
    public HeaderedBlobWriter()
    {
    }

    /// <summary>
    /// Gets the data.
    /// </summary>
    public byte[] Data()
    {
        return this.data;
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    public void Data(byte[] value)
    {
        this.data = value;
    }

    /// <summary>
    /// Gets the marker.
    /// </summary>
    public byte Marker()
    {
        return this.marker;
    }

    /// <summary>
    /// Sets the marker.
    /// </summary>
    public void Marker(byte value)
    {
        this.marker = value;
    }

    /// <summary>
    /// Gets the channel.
    /// </summary>
    public byte Channel()
    {
        return this.channel;
    }

    /// <summary>
    /// Sets the channel.
    /// </summary>
    public void Channel(byte value)
    {
        this.channel = value;
    }

    protected override byte[] BuildBlob()
    {
        // 26 header bytes plus the data; the two strings and the five single bytes must together
        // fill exactly 26 bytes, or the write overflows the fixed buffer or leaves trailing zeros.
        var memoryStream = new byte[26 + this.Data().Length];
        var writer = new BinaryWriter(new MemoryStream(memoryStream));

        try
        {
            // Header order is fixed: two strings, a zero byte, marker, channel, then two zero
            // bytes before the data.
            writer.Write(System.Text.Encoding.UTF8.GetBytes(StringTable.Get(2013435494)));
            writer.Write(System.Text.Encoding.UTF8.GetBytes(StringTable.Get(2013435790)));
            writer.Write(Convert.ToByte('\0'));
            writer.Write(this.Marker());
            writer.Write(this.Channel());
            writer.Write(Convert.ToByte('\0'));
            writer.Write(Convert.ToByte('\0'));
            // Data must be set before building; its length sizes the buffer.
            writer.Write(this.Data());
        }
        finally
        {
            writer.Dispose();
        }

        // The array backs the stream, so it holds everything written once the writer is disposed.
        return memoryStream;
    }
}
