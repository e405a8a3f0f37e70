/*
 * Holds the header fields from byte offset 40 up to 108: four channel masks, a colour-space value,
 * colour endpoints and three gamma values. These fields are filled in one of two ways: from
 * defaults for 16-bit or other pixel sizes, or by parsing a byte array. CopyHeader copies them
 * between headers, and WriteHeader writes them right after the base fields in the order they are
 * read. Several accessors are named after other header fields but reach the masks: XPixelsPerMeter
 * and GetFlags the red mask, YPixelsPerMeter and GetLength the green, ColorsUsed and SetBlueMask
 * the blue, ColorsImportant and SetAlphaMask the alpha.
 */
using System;
using System.IO;

internal class BitmapV4Header : BitmapInfoHeader
{
    /// <summary>
    /// The four masks are parsed from byte offsets 40, 44, 48 and 52, and are written back in that
    /// order after the base fields.
    /// </summary>
    private int _redMask;

    private int _greenMask;

    private int _blueMask;

    private int _alphaMask;

    private int _colorSpaceType;

    /// <summary>
    /// Stays null when the header is parsed from fewer than 108 bytes; WriteHeader then emits zeros
    /// in its place.
    /// </summary>
    private ColorEndpoints _endpoints;

    private int _gammaRed;

    private int _gammaGreen;

    private int _gammaBlue;

    /// <summary>
    /// The parameterless form takes the 32-bit branch of the constructor below.
    /// </summary>
    internal BitmapV4Header() : this(32)
    {
    }

    internal BitmapV4Header(int bitCount)
    {
        // The colour-space value is set before the bit-count branch, so both layouts share it; 108
        // is also the length the parsing constructor needs to fill every field.
        this.SetColorSpaceType(1466527264);
        ((RecordHeader)this).HeaderSize(108u);
        // 16-bit layout: 31744 (0x7C00) covers bits 10 to 14, 992 (0x3E0) bits 5 to 9, 31 bits 0
        // to 4 and 32768 bit 15.
        if (bitCount == 16)
        {
            this.XPixelsPerMeter(31744);
            this.YPixelsPerMeter(992);
            this.SetBlueMask(31);
            this.SetAlphaMask(32768);
            return;
        }

        // Any bit count other than 16, not only 32, gets one byte per channel: 0xFF0000, 0xFF00,
        // 0xFF, and -16777216, which is 0xFF000000 as a signed int.
        this.XPixelsPerMeter(16711680);
        this.YPixelsPerMeter(65280);
        this.SetBlueMask(255);
        this.SetAlphaMask(-16777216);
    }

    /// <summary>
    /// Fields are read only as far as the array reaches. Below 52 bytes every field here stays zero
    /// or null; 52 to 55 bytes set three masks; 56 to 107 add the alpha mask; only 108 or more set
    /// colour space, endpoints and gamma. This constructor does not chain to the default one, so
    /// the colour space stays zero for short arrays.
    /// </summary>
    internal BitmapV4Header(byte[] bytes) : base(bytes)
    {
        if (bytes.Length < 52)
        {
            return;
        }

        this.XPixelsPerMeter(BitConverter.ToInt32(bytes, 40));
        this.YPixelsPerMeter(BitConverter.ToInt32(bytes, 44));
        this.SetBlueMask(BitConverter.ToInt32(bytes, 48));
        if (bytes.Length < 56)
        {
            return;
        }

        this.SetAlphaMask(BitConverter.ToInt32(bytes, 52));
        if (bytes.Length < 108)
        {
            return;
        }

        this.SetColorSpaceType(BitConverter.ToInt32(bytes, 56));
        // The endpoints are built from the whole array; gamma starts at offset 96, after the 36
        // bytes that the null branch of WriteHeader fills with nine zero ints.
        this.SetColorEndpoints(new ColorEndpoints(bytes));
        this.SetGammaRed(BitConverter.ToInt32(bytes, 96));
        this.SetGammaGreen(BitConverter.ToInt32(bytes, 100));
        this.SetGammaBlue(BitConverter.ToInt32(bytes, 104));
    }

    public int GetFlags()
    {
        return _redMask;
    }


    public void XPixelsPerMeter(int value)
    {
        _redMask = value;
    }
    public int GetLength()
    {
        return _greenMask;
    }

    public void YPixelsPerMeter(int value)
    {
        _greenMask = value;
    }

    public int ColorsUsed()
    {
        return _blueMask;
    }

    public void SetBlueMask(int value)
    {
        _blueMask = value;
    }

    public int ColorsImportant()
    {
        return _alphaMask;
    }

    public void SetAlphaMask(int value)
    {
        _alphaMask = value;
    }

    public int GetColorSpaceType()
    {
        return _colorSpaceType;
    }

    public void SetColorSpaceType(int value)
    {
        _colorSpaceType = value;
    }

    public ColorEndpoints GetColorEndpoints()
    {
        return _endpoints;
    }

    public void SetColorEndpoints(ColorEndpoints value)
    {
        _endpoints = value;
    }

    public int GetGammaRed()
    {
        return _gammaRed;
    }

    public void SetGammaRed(int value)
    {
        _gammaRed = value;
    }

    public int GetGammaGreen()
    {
        return _gammaGreen;
    }

    public void SetGammaGreen(int value)
    {
        _gammaGreen = value;
    }

    public int GetGammaBlue()
    {
        return _gammaBlue;
    }

    public void SetGammaBlue(int value)
    {
        _gammaBlue = value;
    }

    /// <summary>
    /// Copies only the fields declared in this class; the target's base-header fields are left as
    /// they were.
    /// </summary>
    internal static void CopyHeader(BitmapV4Header source, BitmapV4Header target)
    {
        target.XPixelsPerMeter(source.GetFlags());
        target.YPixelsPerMeter(source.GetLength());
        target.SetBlueMask(source.ColorsUsed());
        target.SetAlphaMask(source.ColorsImportant());
        target.SetColorSpaceType(source.GetColorSpaceType());
        target.SetColorEndpoints(source.GetColorEndpoints());
        target.SetGammaRed(source.GetGammaRed());
        target.SetGammaGreen(source.GetGammaGreen());
        target.SetGammaBlue(source.GetGammaBlue());
    }

    internal override void WriteHeader(ByteBuffer stream)
    {
        if (base.GetFlags() == 0u && this.GetHeight() == 32)
        {
            base.HeaderSize(3u);
        }

        base.WriteHeader(stream);
        BinaryWriter binaryWriter = new BinaryWriter(stream.GetStream());
        binaryWriter.Write(this.GetFlags());
        binaryWriter.Write(this.GetLength());
        binaryWriter.Write(this.ColorsUsed());
        binaryWriter.Write(this.ColorsImportant());
        binaryWriter.Write(this.GetColorSpaceType());
        // A header parsed from fewer than 108 bytes has no endpoints; the nine zero ints keep the
        // gamma values at the same offsets as in a full header.
        if (GetColorEndpoints() != null)
        {
            GetColorEndpoints().WriteTo(stream);
        }
        else
        {
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
            binaryWriter.Write(0);
        }

        binaryWriter.Write(this.GetGammaRed());
        binaryWriter.Write(this.GetGammaGreen());
        binaryWriter.Write(this.GetGammaBlue());
    }
}
