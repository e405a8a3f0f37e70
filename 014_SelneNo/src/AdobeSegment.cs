using System.IO;

/// <summary>
/// a closed structure for internal usage only
/// </summary>
internal sealed class AdobeSegment
{
    private int flags0;
    private int flags1;
    private byte transform;
    private int version;

    /// <summary>
    /// Gets the first flags word.
    /// </summary>
    /// <returns> The flags. </returns>
    public int GetFlags0()
    {
        return this.flags0;
    }

    /// <summary>
    /// Sets the first flags word.
    /// </summary>
    /// <param name="value"> The flags. </param>
    public void SetFlags0(int value)
    {
        this.flags0 = value;
    }

    /// <summary>
    /// Gets the second flags word.
    /// </summary>
    /// <returns> The flags. </returns>
    public int GetFlags1()
    {
        return this.flags1;
    }

    /// <summary>
    /// Sets the second flags word.
    /// </summary>
    /// <param name="value"> The flags. </param>
    public void SetFlags1(int value)
    {
        this.flags1 = value;
    }

    /// <summary>
    /// Gets the color transform of the encoded image.
    /// </summary>
    /// <returns> The transform. </returns>
    public byte GetTransform()
    {
        return this.transform;
    }

    /// <summary>
    /// Sets the color transform of the encoded image.
    /// </summary>
    /// <param name="value"> The transform. </param>
    public void SetTransform(byte value)
    {
        this.transform = value;
    }

    /// <summary>
    /// Gets the DCT version.
    /// </summary>
    /// <returns> The DCT version. </returns>
    public int GetVersion()
    {
        return this.version;
    }

    /// <summary>
    /// Sets the DCT version.
    /// </summary>
    /// <param name="value"> The DCT version. </param>
    public void SetVersion(int value)
    {
        this.version = value;
    }

    /// <summary>
    /// Creates the marker from the reader
    /// </summary>
    public static AdobeSegment ReadSegment(JpegStreamReader reader)
    {
        AdobeSegment marker = new AdobeSegment();
        reader.TryReadMarker(out var length);
        if (length < 2)
        {
            return null;
        }

        byte[] data = new byte[length - 2];
        reader.ReadBytes(data, 0, data.Length);
        if (data.Length < 12)
        {
            return null;
        }

        if (data[0x00] == 'A')
        {
            if (data[0x01] == 'd' && data[0x02] == 'o' && data[0x03] == 'b' && 
                data[0x04] == 'e')
            {
                marker.SetVersion((data[0x05] << 8) + data[0x06]);
                marker.SetFlags0((data[0x07] << 8) + data[0x08]);
                marker.SetFlags1((data[0x09] << 8) + data[0x0A]);
                marker.SetTransform(data[0x0B]);
                return marker;
            }
        }

        return null;
    }

    /// <summary>
    /// Saves the marker to the stream
    /// </summary>
    public static void WriteSegment(Stream stream, AdobeSegment marker)
    {
        const byte len = 2 * 0x06 + 2;
        stream.WriteByte(255);
        stream.WriteByte(238);
        stream.WriteByte(0);
        stream.WriteByte(len);
        byte[] data = new byte[6 * 2];
        data[0x00] = (byte) 'A';
        data[0x01] = (byte) 'd';
        data[0x02] = (byte) 'o';
        data[0x03] = (byte) 'b';
        data[0x04] = (byte) 'e';
        data[0x05] = (byte) (marker.GetVersion() >> 8);
        data[0x06] = (byte) (marker.GetVersion());
        data[0x07] = (byte) (marker.GetFlags0() >> 8);
        data[0x08] = (byte) (marker.GetFlags0());
        data[0x09] = (byte) (marker.GetFlags1() >> 8);
        data[0x0A] = (byte) (marker.GetFlags1() & 255);
        data[0x0B] = marker.GetTransform();
        stream.Write(data, 0, data.Length);
    }
}
