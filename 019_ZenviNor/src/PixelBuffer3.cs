/*
 * Stores an indexed raster whose pixels are palette indices packed at 1, 4 or 8 bits each, with
 * the first pixel of a byte in its high bits and every row starting rowStride bytes after the
 * previous one. GetPixelIndex and SetPixelIndex read and write single indices. Fill, GetPixel,
 * ReadRow and ReadColumn build on them, and GetPaletteColor turns an index into a Color3.
 * CopyRegionTo and CopyRegion move a horizontal span of one row between native memory and the
 * packed array, shifting bits when the span does not start on a byte or nibble boundary. The
 * constructors and ReadColumn assign the palette through SetPalette, which recomputes the alpha
 * and grayscale flags in its header.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed class PixelBuffer3 : RasterCodec2
{
    private readonly int bitsPerPixel;
    /// <summary>
    /// Bytes per row in pixelData. Every pixel address is y * rowStride plus the byte of x within
    /// that row, so rows may carry padding past their last pixel.
    /// </summary>
    private readonly int rowStride;
    /// <summary>
    /// SetData stores the caller's array itself, and GetPackedData returns that same array, so
    /// writes through either reference reach the same pixels.
    /// </summary>
    private byte[] pixelData;
    private ByteDataHolder palette;
    /// <summary>
    /// ReadColumn replaces every input value of 0 with this color's ARGB before it assigns palette
    /// slots.
    /// </summary>
    private Color3 transparentColor = new Color3(0, 0, 0, 0);

    public PixelBuffer3(int width, int height, int bitsPerSample)
        : base(width, height)
    {
        ValidateBitsPerPixel(bitsPerSample);
        this.bitsPerPixel = bitsPerSample;
        // MathUtil.bhfs derives the stride from bit depth and width. The new array is zero-filled,
        // so every pixel starts at palette index 0.
        this.rowStride = MathUtil.bhfs(this.bitsPerPixel, this.GetWidth());
        this.SetData(new byte[this.rowStride * this.GetHeight()]);
        // CreateDefaultPalette throws for any depth other than 1, 4 or 8, so this constructor
        // rejects a depth of 2 even though ValidateBitsPerPixel accepts it.
        this.SetPalette(CreateDefaultPalette(this.bitsPerPixel));
    }

    public PixelBuffer3(int width, int height, int bitsPerSample, byte[] data, ByteDataHolder palette)
        : base(width, height)
    {
        ValidateBitsPerPixel(bitsPerSample);
        this.bitsPerPixel = bitsPerSample;
        this.rowStride = MathUtil.bhfs(this.bitsPerPixel, this.GetWidth());
        this.SetData(data);
        this.SetPalette(palette);
    }

    public PixelBuffer3(int width, int height, int bitsPerSample, int pad, byte[] data, ByteDataHolder palette, Color3 transparentColor)
        : base(width, height)
    {
        ValidateBitsPerPixel(bitsPerSample);
        this.bitsPerPixel = bitsPerSample;
        this.rowStride = pad;
        this.SetTransparentColor(transparentColor);
        this.SetData(data);
        this.SetPalette(palette);
    }

    /// <summary>
    /// GetPaletteColor returns this for any index outside the palette. That includes the -1 that
    /// GetPixelIndex yields at a depth with no case, and an index left beyond a palette that
    /// ReadColumn has shrunk.
    /// </summary>
    private static readonly Color3 MissingEntryColor = new Color3(255, 0, 0, 0);

    /// <summary>
    /// Gets the row stride in bytes. (Byte alignment)
    /// </summary>
    public int GetRowStride()
    {
        return this.rowStride;
    }

    /// <summary>
    /// Gets the bits per pixel.
    /// </summary>
    public int GetBitDepth()
    {
        return this.bitsPerPixel;
    }

    /// <summary>
    /// Gets the data.
    /// </summary>
    public byte[] GetPackedData()
    {
        return this.pixelData;
    }

    /// <summary>
    /// Gets the transparent color.
    /// </summary>
    public Color3 GetTransparentColor()
    {
        return this.transparentColor;
    }

    /// <summary>
    /// Sets the transparent color.
    /// </summary>
    /// <param name="color">The color.</param>
    public void SetTransparentColor(Color3 color)
    {
        // Null falls back to the same all-zero Color3 the field starts with, so ReadColumn can
        // always call ToArgb on it.
        this.transparentColor = color ?? new Color3(0, 0, 0, 0);
    }

    /// <summary>
    /// Fills with color.
    /// </summary>
    /// <param name="r">Red component.</param>
    /// <param name="g">Green component.</param>
    /// <param name="b">Blue component.</param>
    /// <param name="a">Alpha channel.</param>
    public override void Fill(byte r, byte g, byte b, byte a)
    {
        int inputColor = ColorMath.ComposeArgb(r, g, b, a);
        int plt = this.FindPaletteIndex(inputColor);
        // The color must already be in the palette with an exact ARGB match. If FindPaletteIndex
        // returns -1, the method returns and no pixel changes.
        if (plt != -1)
        {
            for (int y = 0; y < this.GetHeight(); y++)
            {
                for (int x = 0; x < this.GetWidth(); x++)
                {
                    this.SetPixelIndex(x, y, (byte)plt);
                }
            }
        }
    }

    /// <summary>
    /// Gets the color of the pixel defined by x and y parameters.
    /// </summary>
    /// <param name="x">The X value of the pixel.</param>
    /// <param name="y">The Y value of the pixel.</param>
    /// <param name="retColor">The Color value of the pixel.</param>
    public override void GetPixel(int x, int y, Color3 retColor)
    {
        // Both coordinates are checked here, whereas ReadRow, ReadColumn and the private index
        // helpers rely on their own loop bounds.
        if (x < 0 || x >= this.GetWidth())
            throw new ArgumentOutOfRangeException("x", "X value is out of range"); ;

        if (y < 0 || y >= this.GetHeight())
            throw new ArgumentOutOfRangeException("y", "Y value is out of range");

        int i = this.GetPixelIndex(x, y);
        // An index beyond the palette yields MissingEntryColor. The ARGB value is passed to
        // retColor.atoc, and the method returns nothing, so the result reaches the caller only
        // through retColor.
        retColor.atoc(this.GetPaletteColor(i).ToArgb());
    }

    /// <summary>
    /// Rotates the raster.
    /// </summary>
    /// <returns>A new rotated raster.</returns>
    public override RasterCodec2 ApplyTransform(RotationAngle angle)
    {
        return PixelTransforms.RotateIndexedRaster(this, angle);
    }

    /// <summary>
    /// Flips the raster.
    /// </summary>
    /// <returns>A new flipped raster.</returns>
    public override RasterCodec2 ApplyClip(FlipMode mode)
    {
        return PixelTransforms.FlipIndexedRaster(this, mode);
    }

    #region Unsafe processing

    /// <summary>
    /// Fills values with the whole image as ARGB integers in row-major order, so pixel (x, y) goes
    /// to values[y * width + x]. A longer array is accepted, and its extra entries are left
    /// untouched.
    /// </summary>
    public override void ReadRow(int[] values)
    {
        int width = this.GetWidth();
        int height = this.GetHeight();
        if (values.Length < width * height)
            throw new ArgumentException("memory occupied by array should be more than original data");

        int offset = 0;
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                int plt = this.GetPixelIndex(j, i);
                Color3 color = this.GetPaletteColor(plt);
                values[offset++] = color.ToArgb();
            }
        }
    }

    /// <summary>
    /// Takes width * height ARGB values in ReadRow's order, rebuilds the palette from the distinct
    /// colors in first-seen order, and writes each pixel's index. Capacity is the entry count of
    /// the default palette for this depth. Once that is full, any new color gets the last index and
    /// shows as whatever is stored there. Example with 2 entries and input A, B, C, A: A→0, B→1,
    /// C→1, A→0.
    /// </summary>
    public override void ReadColumn(int[] values)
    {
        int inputColor;
        String exceptionMessage = "memory occupied by array should be more than original data";
        int width = this.GetWidth();
        int height = this.GetHeight();
        if (values.Length < width * height)
            throw new ArgumentException(exceptionMessage);

        // Color, index
        Dictionary<int, byte> palleteData = new Dictionary<int, byte>();
        // The entries of this default palette are overwritten in place from slot 0, and those past
        // paletteCounter are trimmed afterwards.
        ByteDataHolder palette = CreateDefaultPalette(this.bitsPerPixel);
        int paletteCounter = 0;

        int offset = 0;
        for (int i = 0; i < height; i++)
        {
            for (int j = 0; j < width; j++)
            {
                inputColor = values[offset++];
                // A value of 0 is treated as transparent, so it shares a slot with any input that
                // equals transparentColor's ARGB.
                if (inputColor == 0)
                {
                    inputColor = this.transparentColor.ToArgb();
                }
                byte paletteIndex;
                // Repeated colors reuse their slot through the dictionary. Colors that overflowed
                // the palette are never added, so each of their occurrences takes the else branch
                // again.
                if (!palleteData.TryGetValue(inputColor, out paletteIndex))
                {
                    if (paletteCounter < palette.GetDataBytes().Length)
                    {
                        paletteIndex = (byte)paletteCounter;
                        palleteData.Add(inputColor, paletteIndex);
                        var color = new Color3();
                        color.atoc(inputColor);
                        // palette corresponds to sample value of pixel
                        palette.GetDataBytes()[paletteCounter] = color;
                        // actual palette entries count should not exceed original palette entries count
                        paletteCounter++;
                    }
                    else
                    {
                        paletteIndex = (byte)(palette.GetDataBytes().Length - 1);
                    }
                }
                this.SetPixelIndex(j, i, paletteIndex);
            }
        }

        // When fewer colors were seen than the palette holds, the array shrinks to paletteCounter
        // entries. An image with no pixels ends with an empty palette.
        if (paletteCounter < palette.GetDataBytes().Length)
        {
            // trim pallete to actual entries count
            Color3[] trimEntries = palette.GetDataBytes();
            Array.Resize(ref trimEntries, paletteCounter);
            palette.SetDataBytes(trimEntries);
        }
        // Runs only after every pixel is written. It rechecks the 256-entry limit and recomputes
        // the header flags from the new entries.
        this.SetPalette(palette);
    }
    #endregion
    /// <summary>
    /// If no palette is set, a default one is created and cached on first use. This path assigns
    /// the field directly and does not run UpdatePaletteFlags.
    /// </summary>
    public ByteDataHolder GetPalette()
    {
        ByteDataHolder localPalette = this.palette;
        if (localPalette == null)
        {
            localPalette = CreateDefaultPalette(this.bitsPerPixel);
            this.palette = localPalette;
        }
        return localPalette;
    }

    /// <summary>
    /// Accepts 0 to 256 entries. The holder is stored by reference, and its header flags are
    /// computed only here.
    /// </summary>
    public void SetPalette(ByteDataHolder palette)
    {
        if (palette == null || palette.GetDataBytes() == null)
            throw new ArgumentNullException("palette");

        if (palette.GetDataBytes().Length > 256)
            throw new ArgumentOutOfRangeException("palette", "palette should be below 256 colors length");

        this.palette = palette;
        this.UpdatePaletteFlags();
    }
    /// <summary>
    /// Writes width pixels into row srcy starting at pixel srcx, reading them from native memory at
    /// dest + destOffset, so dest is the source of this copy. The source is packed from its first
    /// bit, and target pixels outside the span keep their bits. Only depths 1, 4 and 8 have a case;
    /// any other depth copies nothing.
    /// </summary>
    public override void CopyRegionTo(int srcx, int srcy, int width, IntPtr dest, int destOffset)
    {
        // some simple check
        if (srcx >= this.GetWidth() || srcx < 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923320733));
        }

        if (srcy >= this.GetHeight() || srcy < 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301314));
        }

        // clip right side
        if (srcx + width > this.GetWidth())
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301025));
        }

        int i, j;

        // get image x,y,byte per line
        int data = this.GetBitDepth();
        switch (data)
        {
            case 1:
                {
                    // packed mode, 8 pixels == 1 byte
                    // compute beginning of the data
                    int bitmapIndex = srcy * this.rowStride + srcx / 8;
                    i = width / 8;

                    // check if the start is byte aligned
                    bool isAligned = (srcx & 0x7) == 0;
                    // The span covers i whole source bytes plus remainder leftover pixels; width
                    // 13 gives i = 1 and remainder = 5.
                    int remainder = width - (i * 8);

                    if (isAligned == true)
                    {
                        // do aligned copy
                        if (i > 0)
                        {
                            // With srcx a multiple of 8, source and target bit positions agree, so
                            // i bytes are copied directly. For the leftover pixels, the top
                            // remainder bits of the next source byte replace the target's top bits
                            // and its low 8 - remainder bits are kept, e.g. remainder 5 keeps the
                            // low 3.
                            Marshal.Copy(new IntPtr(dest.ToInt64() + destOffset), this.pixelData, bitmapIndex, i);
                        }
                        // process remainder
                        if (remainder > 0)
                        {
                            // fill last byte bits with 0
                            this.pixelData[bitmapIndex + i] = (byte)((MaskBits(this.pixelData[bitmapIndex + i], 0, 8 - remainder)
                                                        | (MaskBits(Marshal.ReadByte(dest, i + destOffset), 8 - remainder, remainder))));
                        }
                    }
                    else
                    {
                        // clip shift
                        int s = srcx & 0x7;
                        // s is srcx's bit offset within its byte and n the bits left in that byte.
                        // Each source byte is split: its top n bits fill the low n bits of target
                        // byte j below the s bits kept there, and its low s bits go to the top of
                        // byte j + 1. For srcx 3, source bits 7..3 land in bits 4..0 and bits 2..0
                        // land in bits 7..5 of the next byte.
                        int n = 8 - s;

                        // Each iteration also writes the top s bits of byte j + 1, and the next
                        // iteration keeps them when it fills that byte's low bits.
                        for (j = 0; j < i; j++)
                        {
                            byte val = Marshal.ReadByte(dest, j + destOffset);
                            this.pixelData[bitmapIndex + j] = (byte)((MaskBits(this.pixelData[bitmapIndex + j], 8 - s, s)
                                                                | (MaskBits(val, 8 - n, n) >> s)));
                            // next byte
                            this.pixelData[bitmapIndex + j + 1] = (byte)((MaskBits(this.pixelData[bitmapIndex + j + 1], 0, n)
                                                                    | (MaskBits(val, 0, s) << n)));
                        }

                        // process remainder
                        if (remainder > 0)
                        {
                            byte val = Marshal.ReadByte(dest, i + destOffset);

                            // there is two options: part of 'val' is transfered to one byte and the reminder to another, or just to one.
                            // the following code transfers max bits available in one byte
                            int rem = remainder >= n ? n : remainder;

                            // The first rem leftover pixels (rem being the smaller of remainder
                            // and n) go directly below the s kept high bits, and the target's low
                            // 8 - rem - s bits stay. Example with s = 3 and remainder 2: source
                            // bits 7..6 land in bits 4..3, and bits 2..0 are kept.
                            this.pixelData[bitmapIndex + i] = (byte)((MaskBits(this.pixelData[bitmapIndex + i], 8 - s, s)
                                                                | (MaskBits(val, 8 - rem, rem) >> s)
                                                                | (MaskBits(this.pixelData[bitmapIndex + i], 0, 8 - rem - s))));

                            remainder -= rem;
                            // Pixels that did not fit come from source bits s - remainder to s -
                            // 1. They fill the top of the following byte, whose low 8 - remainder
                            // bits are kept.
                            if (remainder > 0)
                            {
                                // the remainder of first val is transfered to next byte
                                this.pixelData[bitmapIndex + i + 1] = (byte)((MaskBits(this.pixelData[bitmapIndex + i + 1], 0, 8 - remainder)
                                                                                    | (MaskBits(val, 8 - n - remainder, remainder) << n)));
                            }
                        }
                    }
                }
                break;
            case 4:
                {
                    // another packed pixel mode, 2 pixels = 1 byte
                    NativeNibbleReader src = new NativeNibbleReader(dest, destOffset);
                    // Nibble index k means pixel k counted from dest + destOffset on the reading
                    // side and from the start of row srcy on the writing side. On both sides even
                    // indices are high nibbles.
                    NibbleWriter dst = new NibbleWriter(this.pixelData, srcy * this.rowStride);

                    if ((srcx % 2) == 0)
                    {
                        // aligned memory movement, although width may not be aligned
                        int bytesToCopy = width / 2;
                        if (bytesToCopy > 0)
                        {
                            // With srcx even, source bytes line up with target bytes, so width / 2
                            // whole bytes go to the byte holding pixel srcx.
                            Marshal.Copy(src.GetAddress(), this.pixelData, dst.GetNibbleOffset(srcx), bytesToCopy);
                        }

                        if ((width % 2) == 0)
                        {
                            // width is aligned
                            break;
                        }

                        // copy the last pixel nibble
                        int lastPixel = width - 1;
                        // For an odd width the last pixel has an even index on both sides, so it
                        // is a high nibble. SetNibble replaces it and keeps that byte's low
                        // nibble.
                        dst.SetNibble(srcx + lastPixel, src.ReadNibble(lastPixel));
                    }
                    else
                    {
                        // (linear) process every 4bits 
                        for (int x = 0; x < width; x++)
                        {
                            // At an odd srcx every pixel sits half a byte away from its source
                            // position, so pixels are moved one nibble at a time.
                            dst.SetNibble(srcx + x, src.ReadNibble(x));
                        }
                    }
                }

                break;
            case 8:
                {
                    int source = srcy * this.rowStride + srcx;
                    if (width > 0)
                    {
                        // One byte per pixel, so width bytes are copied straight into the row at
                        // srcx.
                        Marshal.Copy(new IntPtr(dest.ToInt64() + destOffset), this.pixelData, source, width);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Reverse of CopyRegionTo: reads width pixels of row srcy from pixel srcx and writes them to
    /// native memory at dest + destOffset, packed from the first bit. Unused low bits of the last
    /// written byte are 0. The argument checks and depth limits are the same.
    /// </summary>
    public override void CopyRegion(int srcx, int srcy, int width, IntPtr dest, int destOffset)
    {
        // some simple check
        if (srcx >= this.GetWidth() || srcx < 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923320733));
        }

        if (srcy >= this.GetHeight() || srcy < 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301314));
        }

        // clip right side
        if (srcx + width > this.GetWidth())
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923301025));
        }

        int i, j;

        // get image x,y,byte per line
        int data = this.GetBitDepth();
        switch (data)
        {
            case 1:
                {
                    int source = this.rowStride * srcy + srcx / 8;
                    // packed mode, 8 pixels == 1 byte
                    // compute beginning of the data
                    i = width / 8;

                    // check, can encode the linear form
                    bool isAligned = (srcx & 0x7) == 0;
                    int remainder = width - (i * 8);

                    if (isAligned == true)
                    {
                        // do aligned copy
                        if (i > 0)
                        {
                            Marshal.Copy(this.pixelData, source, new IntPtr(dest.ToInt64() + destOffset), i);
                        }

                        // process remainder
                        if (remainder > 0)
                        {
                            // The leftover pixels keep their top bit positions and the low 8 -
                            // remainder bits are cleared, e.g. remainder 5 writes bits 7..3 and
                            // zeros below.
                            Marshal.WriteByte(dest, i + destOffset,
                                    (byte)MaskBits(this.pixelData[source + i], 8 - remainder, remainder));
                        }
                    }
                    else
                    {
                        // clip shift
                        int s = srcx & 0x7;
                        int n = 8 - s;

                        for (j = 0; j < i; j++)
                        {
                            // Output byte j is the low n bits of source byte j moved to the top,
                            // followed by the top s bits of byte j + 1. For srcx 3 that is bits
                            // 4..0 of byte j, then bits 7..5 of the next byte.
                            byte a = (byte)(MaskBits(this.pixelData[source + j], 0, n) << s);
                            // next byte
                            byte b = (byte)(MaskBits(this.pixelData[source + j + 1], n, s) >> n);
                            Marshal.WriteByte(dest, j + destOffset, (byte)(a | b));
                        }

                        // process remainder
                        if (remainder > 0)
                        {
                            int rem = remainder >= n ? n : remainder;
                            // Within byte i the span's pixels begin at bit n - 1, so the first rem
                            // of them are bits n - 1 down to n - rem, shifted to the top of the
                            // output.
                            byte a = (byte)(MaskBits(this.pixelData[source + i], n - rem, rem) << s);

                            byte b = 0;
                            remainder -= rem;
                            if (remainder > 0)
                            {
                                // Pixels left after rem come from the top of byte i + 1 and are
                                // placed directly below the first rem pixels. The bits beneath
                                // stay 0.
                                b = (byte)(MaskBits(this.pixelData[source + i + 1], 8 - remainder, remainder) >> n);
                            }
                            Marshal.WriteByte(dest, i + destOffset, (byte)(a | b));
                        }
                    }
                }
                break;
            case 4:
                {
                    // another packed pixel mode, 2 pixels = 1 byte
                    int data1 = this.rowStride * srcy + srcx / 2;
                    // compute beginning of the data
                    i = width / 2;

                    // check, can encode the linear form
                    bool isAligned = (srcx & 0x1) == 0;
                    bool isWidthOdd = ((width & 0x1) != 0);

                    if (isAligned == true)
                    {
                        // copy linear parts
                        if (i > 0)
                        {
                            // With srcx even the nibbles align, so width / 2 bytes are copied as
                            // they are.
                            Marshal.Copy(this.pixelData, data1, new IntPtr(dest.ToInt64() + destOffset), i);
                        }

                        // do the remainder
                        if (isWidthOdd == false)
                        {
                            // Nothing follows the switch, so returning here ends the copy just as
                            // break would.
                            return;
                        }

                        // align to 1 nibble (faster to process 1 less nibble, although remainder is cleared to 0)
                        Marshal.WriteByte(dest, i + destOffset, (byte)((this.pixelData[data1 + i]) & 0xF0));
                    }
                    else
                    {
                        for (j = 0; j < i; j++)
                        {
                            // With srcx odd, each output byte takes the low nibble of byte j
                            // (pixel srcx + 2j) as its high half and the high nibble of byte j + 1
                            // (pixel srcx + 2j + 1) as its low half.
                            byte v = this.pixelData[data1 + j];
                            byte w = this.pixelData[data1 + j + 1];

                            // transfer 2 pixels
                            byte g = (byte)(((v & 0xF) << 4) | ((w & 0xF0) >> 4));
                            Marshal.WriteByte(dest, j + destOffset, g);
                        }

                        if (isWidthOdd == false)
                        {
                            // every 2 pixels were processed
                            return;
                        }

                        // 1 pixel remainer should be processed separately
                        byte last = this.pixelData[data1 + i];
                        // The odd last pixel is the low nibble of byte i; it is moved to the high
                        // half and the low half is written as 0.
                        Marshal.WriteByte(dest, i + destOffset, (byte)((last & 0xF) << 4));
                    }
                }
                break;
            case 8:
                {
                    int source = this.rowStride * srcy + srcx;
                    if (width > 0)
                    {
                        Marshal.Copy(this.pixelData, source, new IntPtr(dest.ToInt64() + destOffset), width);
                    }
                }
                break;
        }
    }

    #region Private methods

    /// <summary>
    /// Accepts exactly 1, 2, 4 and 8. The range checks leave 1 to 8, and bpp &amp; (bpp - 1) is
    /// nonzero unless a single bit is set; for example 6 &amp; 5 = 4 rejects 6.
    /// </summary>
    private static void ValidateBitsPerPixel(int bpp)
    {
        // restrict bits per pixel
        if (bpp > 8)
            throw new ArgumentOutOfRangeException("bpp", "Not valid bits per pixel value. Should be below 9");

        if (bpp <= 0)
            throw new ArgumentOutOfRangeException("bpp", "Bits per pixel should be more than 0");

        if (((bpp) & (bpp - 1)) != 0)
            throw new ArgumentOutOfRangeException("bpp", "Bits per pixel should be power of 2");
    }

    /// <summary>
    /// Starts from None, so no flag from an earlier palette survives. It adds SupportsAlpha when
    /// any entry's alpha differs from 0xFF, and IsGrayscale when every entry has equal red, green
    /// and blue. The grayscale test is skipped at 1 bpp and for any two-entry palette, and an empty
    /// palette keeps no flags.
    /// </summary>
    private void UpdatePaletteFlags()
    {
        this.palette.SetHeader(ChunkHeader2.None);

        if (this.palette.GetDataBytes() == null || this.palette.GetDataBytes().Length == 0) return;

        // fill the color flags
        if (Array.Exists(this.palette.GetDataBytes(), delegate (Color3 color) { return color.GetAlpha() != 0xFF; }))
        {
            this.palette.SetHeader(this.palette.GetHeader() | ChunkHeader2.SupportsAlpha);
        }

        // check for grayscale palettes, except bilevel ones
        if (this.bitsPerPixel != 0x1 && this.palette.GetDataBytes().Length != 0x2)
        {
            if (!Array.Exists(this.palette.GetDataBytes(), delegate (Color3 color) { return color.GetRed() != color.GetGreen() || color.GetGreen() != color.GetBlue(); }))
            {
                this.palette.SetHeader(this.palette.GetHeader() | ChunkHeader2.IsGrayscale);
            }
        }
    }

    private void SetData(byte[] buffer)
    {
        if (buffer == null)
            throw new ArgumentNullException("buffer");

        // A longer buffer is accepted; only its first rowStride * height bytes hold pixels.
        if (buffer.Length < this.rowStride * this.GetHeight())
            throw new ArgumentException("supplied array is less than actual size occupied by image");

        this.pixelData = buffer;
    }

    private Color3 GetPaletteColor(int index)
    {
        // Reads through GetPalette, so a null palette is replaced by the default one before the
        // lookup.
        ByteDataHolder pal = this.GetPalette();
        // check if index supplied not greater than palette entries
        // this may happen when image is manipulated, but palette is not assigned to image accordingly
        return index >= 0 && index < pal.GetDataBytes().Length ? pal.GetDataBytes()[index] : MissingEntryColor;
    }

    /// <summary>
    /// Returns the first entry whose ToArgb equals c exactly, or -1. It reads the field directly
    /// rather than through GetPalette.
    /// </summary>
    private int FindPaletteIndex(int c)
    {
        var result = Array.FindIndex(this.palette.GetDataBytes(), i => i.ToArgb() == c);

        return result;
    }

    private int GetPixelIndex(int x, int y)
    {
        // Stays -1 at a depth with no case, such as 2, and GetPaletteColor then returns
        // MissingEntryColor.
        int entry = -1;
        // get image x,y,byte per line
        int bits = this.GetBitDepth();
        switch (bits)
        {
            case 1:
                // At 1 bpp the first pixel of a byte is its most significant bit. For x = 5 the
                // mask is 0x80 >> 5 = 0x04, and the result is shifted right by 2 to give 0 or 1.
                byte value = this.pixelData[y * this.rowStride + x / 8];

                int num = 0x80 >> (x & 0x7);
                entry = (value & num) >> (7 - (x & 0x7));
                break;
            case 4:
                // update entry
                value = this.pixelData[y * this.rowStride + x / 2];
                // decompose pixel value
                num = 0xf0 >> ((x & 0x1) << 2);
                // Even x reads the high nibble (mask 0xF0, shift 4) and odd x the low nibble (mask
                // 0x0F, shift 0), so byte 0xA3 gives 10 for x = 0 and 3 for x = 1.
                entry = (value & num) >> ((1 - (x & 0x1)) << 2);
                break;
            case 8:
                entry = this.pixelData[y * this.rowStride + x];
                break;
        }
        // compute pixel index
        return entry;
    }
    private void SetPixelIndex(int x, int y, byte index)
    {
        int bits = this.GetBitDepth();
        switch (bits)
        {
            case 1:
                byte data = this.pixelData[y * this.rowStride + x / 8];

                // -index is 0 for index 0 and all ones for index 1. XOR-ing the bits that differ
                // under the pixel's single-bit mask therefore clears or sets just that bit, in the
                // same order GetPixelIndex reads.
                data ^= (byte)((-index ^ data) & (1 << (7 - (x & 0x7))));

                this.pixelData[y * this.rowStride + x / 8] = data;
                break;
            case 4:
                // update entry
                data = this.pixelData[y * this.rowStride + x / 2];
                // The shift is 4 for even x and 0 for odd x. The target nibble is cleared and
                // index is ORed in without masking, so index must be below 16 to leave the
                // neighbouring pixel intact.
                byte mask = (byte)((1 - (x & 0x1)) * 4);
                data = (byte)((data & ~(0xf << mask)) | (index << mask));
                this.pixelData[y * this.rowStride + x / 2] = data;
                break;
            case 8:
                this.pixelData[y * this.rowStride + x] = index;
                break;
        }
    }

    #region Static methods

    /// <summary>
    /// Only depths 1, 4 and 8 have a default palette; 2 and every other value throw
    /// ArgumentException.
    /// </summary>
    public static ByteDataHolder CreateDefaultPalette(int bitsPerSample)
    {
        switch (bitsPerSample)
        {
            case 1:
                return MathUtil.bhfu();

            case 4:
                return MathUtil.bhfv();

            case 8:
                return MathUtil.bhfw();
        }
        throw new ArgumentException("Can't create palette for bitsPerSample = " + bitsPerSample, "bitsPerSample");
    }

    #endregion

    /// <summary>
    /// Bit 0 is the least significant. The mask is the overlap of the low shift + count bits with
    /// everything at or above bit shift; for shift 2 and count 3, 0x1F &amp; 0x3FC = 0x1C keeps
    /// bits 2 to 4. Every call here keeps shift + count at most 8.
    /// </summary>
    private static byte MaskBits(byte v, int shift, int count)
    {
        // keep only the count bits starting at shift (AND)
        int mask = (0xff >> (8 - shift - count)) & (0xff << shift);
        return (byte)(v & mask);
    }

    #endregion
    #region Nested types

    /// <summary>
    /// Nibble index 2k is the high half and 2k + 1 the low half of byte offset + k, the same layout
    /// GetPixelIndex uses.
    /// </summary>
    private sealed class NibbleWriter
    {
        private readonly byte[] buffer;
        private readonly int offset;

        public NibbleWriter(byte[] bitmap, int index)
        {
            this.buffer = bitmap;
            this.offset = index;
        }

        public void SetNibble(int index, byte value)
        {
            int position = this.offset + index / 2;
            byte val = this.buffer[position];
            // The values come from NativeNibbleReader.ReadNibble, so they are 0 to 15, and the
            // additions in the combine helpers never carry into the other nibble.
            this.buffer[position] = (index & 1) == 0 ? NibbleHelper.CombineHighNibble(val, value) : NibbleHelper.CombineLowNibble(val, value);
        }

        /// <summary>
        /// Byte holding the given nibble, used as the Marshal.Copy target when the first pixel is
        /// even.
        /// </summary>
        public int GetNibbleOffset(int index)
        {
            return this.offset + index / 2;
        }
    }

    private static class NibbleHelper
    {
        public static byte GetHighNibble(byte data)
        {
            byte results = (byte)((data & 0xf0) >> 4);

            return results;
        }

        public static byte GetLowNibble(byte data)
        {
            byte results = (byte)(data & 0xf);

            return results;
        }

        public static byte CombineHighNibble(byte data, byte value)
        {
            byte results = (byte)((((value << 4)) + ((data & 0xf))));
            return results;
        }

        public static byte CombineLowNibble(byte data, byte value)
        {
            byte results = (byte)((((value)) + ((data & 0xf0))));
            return results;
        }
    }

    /// <summary>
    /// Source array
    /// </summary>
    private sealed class NativeNibbleReader
    {
        private IntPtr address;

        // destination offseting (in bytes - as well as all)
        private int offset;

        public NativeNibbleReader(IntPtr arr, int offset)
        {
            this.address = arr;
            this.offset = offset;
        }

        /// <summary>
        /// Reads from unmanaged memory at address + offset; even indices come from the high half of
        /// a byte, matching NibbleWriter.
        /// </summary>
        public byte ReadNibble(int index)
        {
            byte val = Marshal.ReadByte(this.address, this.offset + index / 2);
            return (index & 1) != 0 ? NibbleHelper.GetLowNibble(val) : NibbleHelper.GetHighNibble(val);
        }

        public IntPtr GetAddress()
        {
            // Address of the first source byte, used when whole bytes can be copied at once.
            return new IntPtr(this.address.ToInt64() + this.offset);
        }
    }

    #endregion
}
