using System;
using System.IO;

/// <summary>
/// Represents the Ai preview image data persistence.
/// </summary>
internal sealed class EncodedStreamReader
{
    public TypeToolObjectSetting Header;
    public byte[] ImageData;

    public byte[] PayloadBytes;

    /// <summary>
    /// Initializes a new instance of the <see cref="EncodedStreamReader"/> class.
    /// </summary>
    /// <param name="stream">The input stream.</param>
    /// <exception cref="ArgumentNullException"><paramref name="stream"/> is null.</exception>
    public EncodedStreamReader(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109485395), StringTable.DecodeString(2109505207));
        }

        this.Header = new TypeToolObjectSetting();
        this.Load(stream);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncodedStreamReader"/> class.
    /// </summary>
    /// <param name="path">The path to EPS image.</param>
    /// <exception cref="ArgumentNullException"><paramref name="path"/> is null.</exception>
    public EncodedStreamReader(string path)
    {
        if (path == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109485430), StringTable.DecodeString(2109485204));
        }

        // The file is closed once loading ends, because the data is already copied into arrays.
        using (Stream stream = File.OpenRead(path))
        {
            this.Header = new TypeToolObjectSetting();
            this.Load(stream);
        }
    }

    /// <summary>
    /// Saves the specified stream.
    /// </summary>
    /// <param name="stream">The output stream.</param>
    /// <exception cref="ArgumentNullException"><paramref name="stream"/> is null.</exception>
    public void WriteTo(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109485188), StringTable.DecodeString(2109505196));
        }

        // As we copy data to the header buffer but not the current one we need to create the new buffer.
        var buffer = new byte[this.PayloadBytes.Length];
        System.Buffer.BlockCopy(this.PayloadBytes, 0, buffer, 0, this.PayloadBytes.Length);
        // Each step runs only when its header flag is set; XOR comes before the flate step.
        if ((this.Header.Justification() & HeaderFlags.XorEncodedPreview) == HeaderFlags.XorEncodedPreview)
        {
            XorEncode(buffer);
        }

        if ((this.Header.Justification() & HeaderFlags.FlateEncodedPreview) == HeaderFlags.FlateEncodedPreview)
        {
            buffer = Inflate(buffer);
        }

        // write the preview image data
        stream.Write(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Saves to the specified file.
    /// </summary>
    /// <param name="path">The output file path.</param>
    /// <exception cref="ArgumentNullException"><paramref name="path"/> is null.</exception>
    public void WriteToFile(string path)
    {
        if (path == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109485224), StringTable.DecodeString(2109485263));
        }

        using (Stream stream = File.Create(path))
        {
            this.WriteTo(stream);
        }
    }

    /// <summary>
    /// Loads the EPS preview image metadata.
    /// </summary>
    /// <param name="stream">The stream.</param>
    private void Load(Stream stream)
    {
        var reader = new BinaryReader(stream);

        this.Header.Read(reader);
        // Image data is present only when both orientation fields equal 2; otherwise ImageData
        // stays null.
        if (this.Header.Orientation().ahxw == 0x02 && this.Header.Orientation().ahxx == 0x02)
        {
            this.ImageData = reader.ReadBytes((int)this.Header.Language());
        }

        // Payload length comes from the header; ReadBytes returns fewer bytes if the stream ends
        // early.
        this.PayloadBytes = reader.ReadBytes((int)this.Header.Revision());
    }

    /// <summary>
    /// Xor encodes data.
    /// </summary>
    /// <param name="data">The data.</param>
    private static void XorEncode(byte[] data)
    {
        for (var i = 0; i < data.Length; i++)
        {
            // XOR with the same byte is its own inverse, so applying it twice restores the data.
            data[i] = (byte)(data[i] ^ 0x50);
        }
    }

    /// <summary>
    /// Inflates data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>inflated data</returns>
    private static byte[] Inflate(byte[] data)
    {
        var inflater = new TrueTypeFontWriter(new SectionedBytes(data));
        return inflater.Build();
    }
}
