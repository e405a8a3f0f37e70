using System;
using System.Text;
using ZenviNor;

/// <summary>
/// Holds the 13-byte GIF logical screen header: 6 bytes of signature and version, then width,
/// height, packed flags, background index and aspect ratio. The modified flag is raised only when a
/// setter really changes a value, and is cleared by Save.
/// </summary>
internal sealed class GifHeader
{
    private readonly byte[] signature;
    private readonly byte[] version;
    private ushort width;
    private ushort height;
    private byte packedFlags;
    private byte backgroundIndex;
    private byte aspectRatio;
    private bool modified;

    /// <summary>
    /// Initializes a new instance of the <see cref="GifHeader"/> class.
    /// </summary>
    /// <param name="first6Bytes">The first 6 bytes contains GIF header and version info.</param>
    /// <param name="gifWidth">Gif width.</param>
    /// <param name="gifHeight">GIf height.</param>
    /// <param name="globalColorTablePackedInfo">Global color table packed flags, see spec for details.</param>
    /// <param name="backgroundColorIndex">Background color index.</param>
    /// <param name="pixelAspectRatio">Pixel aspect ratio.</param>
    public GifHeader(byte[] first6Bytes, ushort gifWidth, ushort gifHeight, byte globalColorTablePackedInfo, byte backgroundColorIndex, byte pixelAspectRatio)
    {
        if (first6Bytes is null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923687357)); 
        }
        else if (first6Bytes.Length != 6)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923687352), ResourceStrings2.GetString(-923687331));
        }
        // The 6 bytes are split 3 and 3, so signature and version can be written back unchanged by
        // Save.
        this.signature = new byte[3];
        this.version = new byte[3];
        Array.Copy(first6Bytes, this.signature, 3);
        Array.Copy(first6Bytes, 3, this.version, 0, 3);
        this.width = gifWidth;
        this.height = gifHeight;
        this.packedFlags = globalColorTablePackedInfo;
        this.backgroundIndex = backgroundColorIndex;
        this.aspectRatio = pixelAspectRatio;
    }

    /// <summary>
    /// Gets a value indicating whether the header data was changed since it was read or saved.
    /// </summary>
    /// <returns>Return true if the header data was changed.</returns>
    public bool IsModified()
    {
        return this.modified;
    }

    /// <summary>
    /// Gets background color index.
    /// </summary>
    /// <returns>Return background color index.</returns>
    public byte GetBackgroundIndex()
    {
        return this.backgroundIndex;
    }

    /// <summary>
    /// Sets background color index.
    /// </summary>
    /// <param name="value">Background color index.</param>
    public void SetBackgroundIndex(byte value)
    {
        if (value != this.backgroundIndex)
        {
            this.backgroundIndex = value;
            this.modified = true;
        }
    }

    /// <summary>
    /// Returns gif signature.
    /// </summary>
    /// <returns>The gif signature.</returns>
    public string GetSignature()
    {
        return Encoding.ASCII.GetString(this.signature, 0, this.signature.Length);
    }

    /// <summary>
    /// Gets Gif version
    /// </summary>
    /// <returns>Return Gif version.</returns>
    public string GetVersion()
    {
        return Encoding.ASCII.GetString(this.version, 0, this.version.Length);
    }

    /// <summary>
    /// Gets the gif width.
    /// </summary>
    /// <returns>Return gif width.</returns>
    public ushort GetWidth()
    {
        return this.width;
    }

    /// <summary>
    /// Sets the gif width.
    /// </summary>
    /// <param name="value">Gif width.</param>
    public void SetWidth(ushort value)
    {
        if (value != this.width)
        {
            this.width = value;
            this.modified = true;
        }
    }

    /// <summary>
    /// Gets the gif height.
    /// </summary>
    /// <returns>Return gif height.</returns>
    public ushort GetHeight()
    {
        return this.height;
    }

    /// <summary>
    /// Sets the gif height.
    /// </summary>
    /// <param name="value">Gif height.</param>
    public void SetHeight(ushort value)
    {
        if (value != this.height)
        {
            this.height = value;
            this.modified = true;
        }
    }

    /// <summary>
    /// Gets pixel aspect ratio.
    /// </summary>
    /// <returns>Return pixel aspect ratio.</returns>
    public byte GetAspectRatio()
    {
        return this.aspectRatio;
    }

    /// <summary>
    /// Sets pixel aspect ratio.
    /// </summary>
    /// <param name="value">Pixel aspect ratio.</param>
    public void SetAspectRatio(byte value)
    {
        if (this.aspectRatio != value)
        {
            this.aspectRatio = value;
            this.modified = true;
        }
    }

    /// <summary>
    /// Gets value: does this gif file have a Global Color Table?
    /// </summary>
    public bool GetHasGlobalColorTable()
    {
        // Bit 7 of the packed byte is the Global Color Table flag.
        return (this.packedFlags & 0x80) != 0;
    }

    /// <summary>
    /// Sets value: is there a Global Color Table?
    /// </summary>
    public void SetHasGlobalColorTable(bool value)
    {
        if (value != this.GetHasGlobalColorTable())
        {
            if (value)
            {
                this.packedFlags |= 0x80;
            }
            else 
            {
                // Masking with 0x7F clears only bit 7 and leaves size, sort and resolution bits as
                // they are.
                this.packedFlags &= 0x7F;
            }

            this.modified = true;
        }
    }

    /// <summary>
    /// Get value: is the Glabal Color Table sorted?
    /// </summary>
    /// <returns>Return value: is the Glabal Color Table sorted?</returns>
    public bool GetSortFlag()
    {
        // Bit 3 of the packed byte is the sort flag; 0xF7 in the setter clears only that bit.
        return (this.packedFlags & 0x08) != 0;
    }

    /// <summary>
    /// Sets value: is the Glabal Color Table sorted?
    /// </summary>
    /// <param name="value">value: is the Glabal Color Table sorted?</param>
    public void SetSortFlag(bool value)
    {
        if (value != this.GetSortFlag())
        {
            if (value)
            {
                this.packedFlags |= 0x08;
            }
            else 
            {
                this.packedFlags &= 0xF7;
            }

            this.modified = true;
        }
    }

    /// <summary>
    /// Gets Glabal Color Table color resolution.
    /// </summary>
    public byte GetColorResolution()
    {
        // Bits 4 to 6 hold the color resolution, so the result is in the range 0 to 7.
        return (byte)((this.packedFlags & 0x70) >> 4);
    }

    /// <summary>
    /// Sets Glabal Color Table color resolution.
    /// </summary>
    /// <param name="value">Color resolution.</param>
    public void SetColorResolution(byte value)
    {
        if ((byte)value != this.GetColorResolution())
        {
            // Clear bits 4 to 6 first, then OR in the new value. Only its low 3 bits are kept, so
            // 9 is stored as 1.
            this.packedFlags = (byte)(this.packedFlags & 0x8F);
            this.packedFlags = (byte)(this.packedFlags | (byte)((value & 0x07) << 4));

            this.modified = true;
        }
    }

    /// <summary>
    /// Gets value Glabal Color Table size (number of colors).
    /// </summary>
    /// <returns>Return Glabal Color Table size (number of colors).</returns>
    public int GetColorTableSize()
    {
        // The low 3 bits hold the exponent N and the size is 2^(N+1). For example, N = 7 gives 256
        // colors and N = 0 gives 2.
        int result = 2 << (this.packedFlags & 0x07);
        return result;
    }

    /// <summary>
    /// Sets value Glabal Color Table size (number of colors).
    /// </summary>
    /// <param name="value">Value Glabal Color Table size (number of colors).</param>
    public void SetColorTableSize(int value)
    {
        if (value != this.GetColorTableSize())
        {
            // This inverts the size formula by halving until the value is at most 3. 256 gives
            // exponent 7, and 2 or 3 give 0. A size that is not a power of two is rounded down,
            // for example 100 gives 5, which means 64 colors. An exponent above 7 would spill into
            // the sort bit.
            byte exponent = 0;
            while (value > 3)
            {
                value >>= 1;
                exponent++;
            }

            this.packedFlags &= 0xF8;
            this.packedFlags |= exponent;

            this.modified = true;
        }
    }

    /// <summary>
    /// Crteate packed information byte in GlobalColorTablePackedInfo style.
    /// </summary>
    /// <param name="globalTableSize">Global table size (number of colors).</param>
    /// <param name="isGlobalTableHaveValues">Is global table have values.</param>
    /// <param name="sorted">Sort flag value.</param>
    /// <param name="colorRes">Global table resolution.</param>
    /// <returns>Returns packed information byte.</returns>
    public static byte ComputePackedFlags(int globalTableSize, bool isGlobalTableHaveValues, bool sorted, byte colorRes)
    {
        byte num = 0;
        // Same halving as SetColorTableSize. For example, 16 colors gives num = 3.
        while (globalTableSize > 3)
        {
            globalTableSize >>= 1;
            num++;
        }

        byte b = num;
        if (sorted)
        {
            b = (byte)(b | 8);
        }

        // Color resolution has only 3 bits, so any value above 7 is rejected instead of spilling
        // into the table flag bit.
        if (colorRes > 7)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923687363), ResourceStrings2.GetString(-923687422));
        }

        b = (byte)(b | (colorRes << 4));
        if (isGlobalTableHaveValues)
        {
            b = (byte)(b | 0x80);
        }

        return b;
    }

    /// <summary>
    /// Updates the packed flags from the given color palette.
    /// </summary>
    public void ApplyPalette(IColorPalette colorPalette)
    {
        // Bits 5 and 6 of the current packed byte are passed on to the palette-based builder.
        // Every other bit is taken from the palette.
        this.packedFlags = GifImage.BuildPackedFlags(colorPalette, ((this.packedFlags & 32) > 0), ((this.packedFlags & 64) > 0));
        this.modified = true;
    }

    /// <summary>
    /// Saves the  Gif Header in a stream.
    /// </summary>
    /// <param name="stream">The stream to save in.</param>
    public void Save(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923686927));
        }

        // Position 0 is forced because the header always opens a GIF stream. Save overwrites only
        // the first 13 bytes.
        stream.Position = 0;
        stream.Write(this.signature);
        stream.Write(this.version);
        // BitConverter uses machine byte order. GIF stores these fields little-endian, so the
        // output is correct only on little-endian hosts.
        stream.Write(BitConverter.GetBytes(this.width));
        stream.Write(BitConverter.GetBytes(this.height));
        stream.WriteByte(this.packedFlags);
        stream.WriteByte(this.backgroundIndex);
        stream.WriteByte(this.aspectRatio);
        this.modified = false;
    }

    /// <summary>
    /// Reads the header from the start of the stream. With suppressException set, a short read or a
    /// bad signature returns null instead of throwing.
    /// </summary>
    internal static GifHeader ReadFrom(StreamContainer stream, bool suppressException)
    {
        stream.SeekBegin();

        GifHeader result = null;

        byte[] first6bytes = new byte[6];
        int bytecount = stream.Read(first6bytes);
        if (bytecount == first6bytes.Length)
        {
            // Accepts only the ASCII signatures "GIF89a" and "GIF87a".
            if (first6bytes[0] == 0x47 && first6bytes[1] == 0x49 && first6bytes[2] == 0x46 && first6bytes[3] == 0x38
                && (first6bytes[4] == 0x39 || first6bytes[4] == 0x37)
                && first6bytes[5] == 0x61)
            {
                // This is the 7 bytes that follow the signature: width (2), height (2), packed
                // flags, background index and aspect ratio.
                byte[] gifWH_fpackedInfo_bcolorIndex_pixelAspectRatio = new byte[7];
                bytecount = stream.Read(gifWH_fpackedInfo_bcolorIndex_pixelAspectRatio);
                if (bytecount == gifWH_fpackedInfo_bcolorIndex_pixelAspectRatio.Length)
                {
                    ushort gifWidth = BitConverter.ToUInt16(gifWH_fpackedInfo_bcolorIndex_pixelAspectRatio, 0);
                    ushort gifHeight = BitConverter.ToUInt16(gifWH_fpackedInfo_bcolorIndex_pixelAspectRatio, 2);
                    byte globalColorTablePackedInfo = gifWH_fpackedInfo_bcolorIndex_pixelAspectRatio[4];
                    byte backgroundColorIndex = gifWH_fpackedInfo_bcolorIndex_pixelAspectRatio[5];
                    byte pixelAspectRatio = gifWH_fpackedInfo_bcolorIndex_pixelAspectRatio[6];
                    result = new GifHeader(first6bytes, gifWidth, gifHeight, globalColorTablePackedInfo, backgroundColorIndex, pixelAspectRatio);
                }
                else if (!suppressException)
                {
                    throw new ZenviNor.CadExceptions.ImageException(string.Format(ResourceStrings2.GetString(-923686970), gifWH_fpackedInfo_bcolorIndex_pixelAspectRatio.Length, bytecount));
                }
            }
            else if (!suppressException)
            {
                throw new ZenviNor.CadExceptions.ImageException(ResourceStrings2.GetString(-923687046));
            }
        }
        else if (!suppressException)
        {
            throw new ZenviNor.CadExceptions.ImageException(string.Format(ResourceStrings2.GetString(-923687134), first6bytes.Length, bytecount));
        }

        return result;
    }
}
