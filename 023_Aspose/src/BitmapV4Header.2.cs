/*
 * Holds the colour masks, colour space, CIE endpoints and gamma values that a BMP V4 info header
 * adds after the base bitmap header. A header is either built with default masks for a pixel depth
 * or parsed from a raw header buffer. Parsing stops at the first field the buffer is too short to
 * hold. WriteHeader emits the base fields first and then these extra fields, in the same order and
 * at the same offsets that the parsing constructor reads them.
 */
using System;
using System.IO;

internal class BitmapV4Header : BitmapHeaderBase
{
    private int redMask;
    private int greenMask;
    private int blueMask;
    private int alphaMask;
    private int colorSpace;
    private CieTriple endpoints;
    private int gammaRed;
    private int gammaGreen;
    private int gammaBlue;
    /// <summary>
    /// Defaults to 32 bits per pixel, which gives the one-byte-per-channel masks.
    /// </summary>
    internal BitmapV4Header() : this(32)
    {
    }
    internal BitmapV4Header(int bitsPerPixel)
    {
        SetColorSpace(1466527264);
        // The declared size of 108 bytes matches the largest buffer length that the parsing
        // constructor inspects.
        SetSize(108u);
        // Any depth other than 16 gets the 32-bit layout. At 16 bits, red, green and blue take
        // five bits each (0x7C00, 0x03E0, 0x001F) and alpha takes bit 15 (0x8000). Otherwise each
        // channel takes one byte, with alpha in the top byte.
        if (bitsPerPixel == 16)
        {
            SetRedMask(31744);
            SetGreenMask(992);
            SetBlueMask(31);
            SetAlphaMask(32768);
        }
        else
        {
            SetRedMask(16711680);
            SetGreenMask(65280);
            SetBlueMask(255);
            SetAlphaMask(unchecked((int)0xFF000000));
        }
    }
    /// <summary>
    /// Each length check returns early. A 40-byte buffer leaves the masks at zero, a 52-byte one
    /// reads only red, green and blue, and a 56-byte one adds alpha. Colour space, endpoints and
    /// gamma are read only from 108 bytes up. Fields that are not reached keep their defaults:
    /// zero, with endpoints null.
    /// </summary>
    internal BitmapV4Header(byte[] buffer) : base(buffer)
    {
        if (buffer.Length < 52)
        {
            return;
        }
        SetRedMask(BitConverter.ToInt32(buffer, 40));
        SetGreenMask(BitConverter.ToInt32(buffer, 44));
        SetBlueMask(BitConverter.ToInt32(buffer, 48));
        if (buffer.Length < 56)
        {
            return;
        }
        SetAlphaMask(BitConverter.ToInt32(buffer, 52));
        if (buffer.Length < 108)
        {
            return;
        }
        SetColorSpace(BitConverter.ToInt32(buffer, 56));
        SetEndpoints(new CieTriple(buffer));
        SetGammaRed(BitConverter.ToInt32(buffer, 96));
        SetGammaGreen(BitConverter.ToInt32(buffer, 100));
        SetGammaBlue(BitConverter.ToInt32(buffer, 104));
    }
    public int RedMask()
    {
        return redMask;
    }
    public void SetRedMask(int value)
    {
        redMask = value;
    }
    public int GreenMask()
    {
        return greenMask;
    }
    public void SetGreenMask(int value)
    {
        greenMask = value;
    }
    public int BlueMask()
    {
        return blueMask;
    }
    public void SetBlueMask(int value)
    {
        blueMask = value;
    }
    public int AlphaMask()
    {
        return alphaMask;
    }
    public void SetAlphaMask(int value)
    {
        alphaMask = value;
    }
    public int ColorSpace()
    {
        return colorSpace;
    }
    public void SetColorSpace(int value)
    {
        colorSpace = value;
    }
    public CieTriple Endpoints()
    {
        return endpoints;
    }
    public void SetEndpoints(CieTriple value)
    {
        endpoints = value;
    }
    public int GammaRed()
    {
        return gammaRed;
    }
    public void SetGammaRed(int value)
    {
        gammaRed = value;
    }
    public int GammaGreen()
    {
        return gammaGreen;
    }
    public void SetGammaGreen(int value)
    {
        gammaGreen = value;
    }
    public int GammaBlue()
    {
        return gammaBlue;
    }
    public void SetGammaBlue(int value)
    {
        gammaBlue = value;
    }
    /// <summary>
    /// Copies only the fields declared in this class; the base header fields of target are left
    /// unchanged.
    /// </summary>
    internal static void CopyFields(BitmapV4Header source, BitmapV4Header target)
    {
        target.SetRedMask(source.RedMask());
        target.SetGreenMask(source.GreenMask());
        target.SetBlueMask(source.BlueMask());
        target.SetAlphaMask(source.AlphaMask());
        target.SetColorSpace(source.ColorSpace());
        target.SetEndpoints(source.Endpoints());
        target.SetGammaRed(source.GammaRed());
        target.SetGammaGreen(source.GammaGreen());
        target.SetGammaBlue(source.GammaBlue());
    }
    /// <summary>
    /// Write to cs.
    /// </summary>
    internal override void WriteHeader(ByteSource cs)
    {
        // An uncompressed 32-bit header is switched to compression 3 (bit fields) so that readers
        // apply the masks written below. This changes the header object itself, not only the bytes
        // written.
        if (base.Compression() == 0u && BitsPerPixel() == 32)
        {
            base.SetCompression(3u);
        }

        base.WriteHeader(cs);

        BinaryWriter bw = new BinaryWriter(cs.GetStream());

        bw.Write(RedMask());
        bw.Write(GreenMask());
        bw.Write(BlueMask());
        bw.Write(AlphaMask());
        bw.Write(ColorSpace());
        // With no endpoints, nine zero ints take the same space, so the gamma values still land at
        // offsets 96 to 104.
        if (Endpoints() != null)
        {
            Endpoints().Write(cs);
        }
        else
        {
            bw.Write(0);
            bw.Write(0);
            bw.Write(0);
            bw.Write(0);
            bw.Write(0);
            bw.Write(0);
            bw.Write(0);
            bw.Write(0);
            bw.Write(0);
        }
        bw.Write(GammaRed());
        bw.Write(GammaGreen());
        bw.Write(GammaBlue());
    }
}
