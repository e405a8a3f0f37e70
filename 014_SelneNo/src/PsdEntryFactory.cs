/*
 * Manipulates in place the pixel arrays of BitmapBuffer objects, whose pixels are 32-bit uints
 * with alpha in the top byte and RGB in the low three bytes. Most routines change only the alpha
 * byte or only the RGB bytes and keep the other part with masks. FillColor is the shared clearing
 * step: the paste, shift and shadow routines call it before writing. GaussianBlur builds its
 * kernel with CreateIntegralOfGaussianFuncVals and walks each line through EncodeRLE's run table.
 * Two further methods map gradient-style text to a GradientShape and build a two-stop gradient
 * record tree.
 */
using System;

[LabelAttribute]
internal sealed class PsdEntryFactory
{
    /// <summary>
    /// Converts the colour to a packed uint once with ToArgb and writes that same value into every
    /// pixel, so alpha is overwritten as well. A null buffer throws PsdImageException before any
    /// pixel is touched.
    /// </summary>
    public static void FillColor(ref BitmapBuffer data, global::SelneNo.Color inColor)
    {
        if (data == null)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(
                StringTable.GetString(1522721371));
        }

        var paletteIndex = (uint)inColor.ToArgb();
        var lTarget = data.GetPixelData();
        for (var lI = 0; lI < lTarget.Length; lI++)
        {
            lTarget[lI] = paletteIndex;
        }
    }

    /// <summary>
    /// Replaces each target pixel's alpha with the alpha of the source pixel at the same index and
    /// keeps the target's RGB. Both buffers are compared only by pixel count, not by width and
    /// height.
    /// </summary>
    public static void CopyAlpha(ref BitmapBuffer target, BitmapBuffer source)
    {
        if (target == null || source == null)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(
                StringTable.GetString(1522721371));
        }

        // The loop below indexes both arrays with one counter, so unequal lengths are rejected
        // first to avoid reading or writing past an array's end.
        if (target.GetPixelData().Length != source.GetPixelData().Length)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(
                StringTable.GetString(1522721342));
        }

        var dst = target.GetPixelData();
        var fromClip = source.GetPixelData();

        for (var i = 0; i < fromClip.Length; i++)
        {
            // For example, target 0x80112233 and source 0x40AABBCC give 0x40112233.
            dst[i] = (dst[i] & 0xff_ff_ff) | (fromClip[i] & 0xff_00_00_00);
        }
    }

    /// <summary>
    /// Reads the text of the record's right child and compares it, with exact case-sensitive string
    /// equality, to six string-table entries in turn. The first match decides the GradientShape.
    /// </summary>
    public static GradientShape ParseGradientStyle(DualChildRecord p)
    {
        var name = p.GetRightChild().GetText();
        if (name == StringTable.GetString(1522726981))
        {
            return GradientShape.Linear;
        }

        if (name == StringTable.GetString(1522726990))
        {
            return GradientShape.Radial;
        }

        if (name == StringTable.GetString(1522727423))
        {
            return GradientShape.Angle;
        }

        if (name == StringTable.GetString(1522726963))
        {
            return GradientShape.Reflected;
        }

        if (name == StringTable.GetString(1522726948))
        {
            return GradientShape.Diamond;
        }

        if (name == StringTable.GetString(1522726953))
        {
            return GradientShape.ShapeBurst;
        }

        // Text that matches none of the entries throws PsdFormatException2 instead of falling back
        // to a default shape.
        throw new PsdFormatException2(StringTable.GetString(1522721281));
    }

    /// <summary>
    /// Writes value into elementsCount consecutive elements starting at index. A zero or negative
    /// count leaves the buffer unchanged.
    /// </summary>
    public static void FillDoubling(ref uint[] buffer, int index, uint value, int elementsCount)
    {
        if (elementsCount <= 0)
        {
            return;
        }

        buffer[index] = value;
        // Buffer.BlockCopy works in bytes, so element positions and counts are multiplied by 4,
        // the size of a uint.
        var byteIndex = index << 2;
        var toMove = elementsCount;
        {
            // toMove is the number of bytes still to fill after the first element has been written
            // directly.
            toMove = (toMove << 2) - 4;

            var i = 4;
            while (toMove > 0)
            {
                // Each pass copies the block already filled onto the space right after it, so the
                // filled length doubles. For elementsCount = 5: toMove is 16; copies of 4, 8 and
                // then 4 bytes (the last capped by toMove) fill 2, 4 and 5 elements.
                Buffer.BlockCopy(
                    buffer, byteIndex, buffer, byteIndex + i, i > toMove ? toMove : i);

                toMove -= i;
                i <<= 1;
            }
        }
    }

    /// <summary>
    /// Scales each source1 alpha by the inverse of the source2 alpha at the same index and keeps
    /// source1's RGB. A fully opaque mask pixel clears the alpha, and a transparent one keeps it
    /// almost unchanged.
    /// </summary>
    public static void ApplyInverseMask(ref BitmapBuffer source1, BitmapBuffer source2)
    {
        if (source1 == null || source2 == null)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(
                StringTable.GetString(1522721371));
        }

        if (source1.GetPixelData().Length != source2.GetPixelData().Length)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(
                StringTable.GetString(1522721342));
        }

        uint lA = 0, lB = 0, lAplhas = 0, lIndex = 0;
        var lSource1 = source1.GetPixelData();
        var lSource2 = source2.GetPixelData();

        // The pixel count comes from source2's width times height, so those dimensions must agree
        // with the array length that was checked above.
        for (var i = source2.GetWidth() * source2.GetHeight(); i > 0; i--)
        {
            lA = lSource2[lAplhas] >> 24;
            lB = lSource1[lIndex] >> 24;
            // Dividing by 256 through >> 8 is a slight under-scale. For example, alpha 200 with
            // mask alpha 128 gives 200 * 127 >> 8 = 99, and alpha 255 with mask 0 gives 254.
            lB = lB * (0xff - lA) >> 8;
            lSource1[lIndex] = (lSource1[lIndex] & 0xff_ff_ff) | (lB << 24);
            lAplhas++;
            lIndex++;
        }
    }

    /// <summary>
    /// Shifts pixel contents by offsetWidth columns, then by offsetHeight rows, writing palette
    /// into the positions left empty. An offset as large as its dimension fills the whole
    /// buffer with palette and returns, skipping the other axis since nothing remains to move.
    /// </summary>
    public static void ShiftPixels(ref BitmapBuffer data, int offsetWidth, int offsetHeight, uint palette)
    {
        if (data == null)
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(
                StringTable.GetString(1522721371));
        var buffer = data.GetPixelData();
        if (offsetWidth != 0)
        {
            if (Math.Abs(offsetWidth) >= data.GetWidth())
            {
                PsdEntryFactory.FillColor(ref data,
                    SelneNo.Color.FromArgb(unchecked((int)palette)));

                return;
            }

            // toMove is the number of pixels per row that stay in the image after the shift. For
            // width 5 and offset 2 it is 3: pixels 0–2 move to 2–4 and positions 0 and 1 get
            // palette.
            var toMove = data.GetWidth() - Math.Abs(offsetWidth);
            for (var h = 0; h < data.GetHeight(); h++)
            {
                var index = h * data.GetWidth();
                if (offsetWidth > 0)
                {
                    // A right shift copies from the end of the row backwards, so no pixel is
                    // overwritten before it has been read.
                    for (var i = toMove - 1; i >= 0; i--)
                    {
                        buffer[index + i + offsetWidth] = buffer[index + i];
                    }

                    // The first offsetWidth positions of the row had their contents moved away and
                    // now take the palette value.
                    for (var i = 0;
                            i < offsetWidth;
                            i++)
                    {
                        buffer[i + index] = palette;
                    }
                }
                else
                {
                    // A left shift reads from higher indices, so copying forward is the order that
                    // keeps unread pixels intact.
                    for (var i = 0; i < toMove; i++)
                        buffer[index + i] = buffer[index + i - offsetWidth];
                    for (var i = 0;
                            i < -offsetWidth;
                            i++)
                        buffer[i + index + toMove] = palette;
                }
            }
        }

        if (offsetHeight != 0)
        {
            if (Math.Abs(offsetHeight) >= data.GetHeight())
            {
                PsdEntryFactory.FillColor(ref data, SelneNo.Color.FromArgb((int)palette));
                return;
            }

            var toMove = data.GetHeight() - Math.Abs(offsetHeight);
            // The vertical shift treats whole rows as one flat block: moving by offsetHeight rows
            // means moving by offsetHeight * width elements in the array.
            buffer = data.GetPixelData();
            var offset = 0;
            if (offsetHeight > 0)
            {
                // A downward shift copies backwards for the same reason as the horizontal case,
                // then fills the top offsetHeight rows with palette.
                for (var i = toMove * data.GetWidth() - 1; i >= 0; i--)
                {
                    buffer[offset + i + offsetHeight * data.GetWidth()] = buffer[offset + i];
                }

                for (var i = 0;
                        i < offsetHeight * data.GetWidth();
                        i++)
                {
                    buffer[i + offset] = palette;
                }

                return;
            }

            // An upward shift copies forwards and then fills the last -offsetHeight rows with
            // palette.
            for (var i = 0; i < toMove * data.GetWidth(); i++)
            {
                buffer[offset + i] = buffer[offset + i - offsetHeight * data.GetWidth()];
            }

            for (var i = 0;
                    i < -offsetHeight * data.GetWidth();
                    i++)
            {
                buffer[i + offset + toMove * data.GetWidth()] = palette;
            }
        }
    }

    /// <summary>
    /// Uses 0xffffff as the fill colour, whose top byte is zero, so the area around the pasted
    /// region gets that value with a zero alpha byte.
    /// </summary>
    public static void PasteRegion(ref BitmapBuffer targetData, BitmapBuffer sourceData, int startX, int startY)
    {
        PsdEntryFactory.PasteRegionWithFill(ref targetData, sourceData, startX, startY,
            SelneNo.Color.FromArgb(0xff_ff_ff));
    }

    /// <summary>
    /// Clears the whole target with color, then copies each source row into the target so that the
    /// source's top-left pixel lands at (startX, startY).
    /// </summary>
    public static void PasteRegionWithFill(ref BitmapBuffer targetData, BitmapBuffer sourceData, int startX, int startY,
        SelneNo.Color color)
    {
        if (targetData == null || sourceData == null)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(
                StringTable.GetString(1522721371));
        }

        PsdEntryFactory.FillColor(ref targetData, color);
        // Offsets are in bytes for Buffer.BlockCopy. For example, startX 3 and startY 2 in a
        // target 10 wide give (2 * 10 + 3) * 4 = 92.
        var targetStartIndex = (startY * targetData.GetWidth() + startX) << 2;
        var sourceStartIndex = 0;
        var targetMaxSize = sourceData.GetWidth() << 2;
        // No clipping is done, so the source must fit inside the target from that corner. A row
        // that runs past the right edge continues into the next target row, and a copy past the
        // array's end makes Buffer.BlockCopy throw.
        for (var i = sourceData.GetHeight(); i > 0; i--)
        {
            Buffer.BlockCopy(sourceData.GetPixelData(), sourceStartIndex,
                targetData.GetPixelData(), targetStartIndex, targetMaxSize);
            targetStartIndex += targetData.GetWidth() << 2;
            sourceStartIndex += sourceData.GetWidth() << 2;
        }
    }

    /// <summary>
    /// Does the reverse of PasteRegionWithFill: it fills the whole target with the target-sized
    /// window of the source whose top-left corner is (startX, startY). Nothing is cleared first,
    /// and the window must lie inside the source.
    /// </summary>
    public static void CopyRegion(BitmapBuffer targetData, BitmapBuffer sourceData, int startX, int startY)
    {
        if (targetData == null || sourceData == null)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(
                StringTable.GetString(1522721371));
        }

        var sourceStartIndex = ((startY * sourceData.GetWidth()) + startX) << 2;
        var targetMaxSize = targetData.GetWidth() << 2;
        var targetStartIndex = 0;
        for (var i = targetData.GetHeight(); i > 0; i--)
        {
            Buffer.BlockCopy(sourceData.GetPixelData(), sourceStartIndex, targetData.GetPixelData(), targetStartIndex,
                targetMaxSize);
            targetStartIndex += targetData.GetWidth() << 2;
            sourceStartIndex += sourceData.GetWidth() << 2;
        }
    }

    /// <summary>
    /// Gives every pixel the colour's RGB while keeping each pixel's own alpha.
    /// </summary>
    public static void SetColorKeepAlpha(ref BitmapBuffer data, SelneNo.Color dummyColor)
    {
        if (data == null)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(
                StringTable.GetString(1522721371));
        }

        var buffer = data.GetPixelData();
        // Masking off the colour's alpha byte leaves only its RGB part, to be merged under each
        // pixel's existing alpha.
        var color = dummyColor.ToArgb() & 0xff_ffff;
        for (var i = 0; i < buffer.Length; i++)
        {
            buffer[i] = (buffer[i] & 0xff_00_00_00) | (uint)color;
        }
    }

    /// <summary>
    /// Builds a 256-entry alpha lookup table and then replaces each pixel's alpha with
    /// table[alpha]. castTable must have at least 256 entries, and the pixel count comes from width
    /// times height.
    /// </summary>
    public static void ApplyColorTables(ref BitmapBuffer data, byte[] castTable, bool number,
        bool ignoreNumeric)
    {
        // This starting table survives only when ignoreNumeric is true, where castTable scales it.
        // Otherwise every entry is overwritten from castTable.
        byte[] buf = { 0, 11, 22, 33, 44, 55, 66, 77, 88, 99, 110, 121, 132, 143,
            154, 165, 176, 187, 198, 209, 220, 242, 253, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255, 255,
            255, 255};
        {
            if (data == null)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(
                    StringTable.GetString(1522721371));
            }

            if (castTable == null)
            {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(
                    StringTable.GetString(1522721509));
            }

            // With ignoreNumeric each entry is multiplied by the castTable value and shifted right
            // by 8, giving a scale of about value/256. Without it the castTable value is used
            // directly.
            if (ignoreNumeric)
            {
                if (!number)
                {
                    for (var i = 0; i < 256; i++)
                    {
                        // When number is false, index i is reduced to a whole percent step and
                        // turned back into a level, so castTable is sampled at only 101 points.
                        // For example, i = 128 gives 50 and then 127.5 + 0.5, that is 128; i = 2
                        // gives 0 and then index 0.
                        buf[i] = (byte)((buf[i] * castTable[(int)((int)(i / 2.55) * 2.55 + 0.5)]) >> 8);
                    }
                }
                else
                {
                    for (var i = 0; i < 256; i++)
                    {
                        buf[i] = (byte)((buf[i] * castTable[i]) >> 8);
                    }
                }
            }
            else
            {
                if (!number)
                {
                    for (var i = 0; i < 256; i++)
                    {
                        buf[i] = castTable[(int)((int)(i / 2.55) * 2.55 + 0.5)];
                    }
                }
                else
                {
                    for (var i = 0; i < 256; i++)
                    {
                        buf[i] = castTable[i];
                    }
                }
            }
        }

        // Each pixel's alpha byte picks a table entry, which becomes the new alpha; RGB is kept.
        var lp = data.GetPixelData();
        var index = 0;
        for (var length = data.GetWidth() * data.GetHeight(); length > 0; length--)
        {
            {
                lp[index] = (lp[index] & 0xff_ff_ff) | ((uint)buf[lp[index] >> 24] << 24);
                index++;
            }
        }
    }

    /// <summary>
    /// When isSimpleAlpha is true, alphas below 24 are multiplied by 10 (5 becomes 50, 23 becomes
    /// 230). Every other pixel, and every pixel when the flag is false, becomes fully opaque.
    /// </summary>
    public static void AdjustAlphaLevels(ref BitmapBuffer data, bool isSimpleAlpha)
    {
        var lp = data.GetPixelData();
        var index = 0;
        for (var length = data.GetWidth() * data.GetHeight(); length > 0; length--)
        {
            {
                var alpha = lp[index] >> 24;
                if (isSimpleAlpha == true && alpha < 24)
                {
                    lp[index] = (lp[index] & 0xff_ff_ff) | alpha * 10 << 24;
                }
                else
                {
                    lp[index] = (lp[index] & 0xff_ff_ff) | 0xff_00_00_00;
                }

                index++;
            }
        }
    }

    /// <summary>
    /// Scatters each pixel of inData into a fresh buffer at a position jittered by the layer's
    /// noise, adding alphas where pixels pile up. It then blends the result back into inData by
    /// percentOpacity, or replaces inData outright at 100 percent.
    /// </summary>
    public static void RenderMaskedShadow(ref BitmapBuffer inData, int percentOpacity, int selectionWidth, int selectionHeight,
        PsdLayer2 layer)
    {
        var dummyColumns = inData.GetWidth();
        var dummyRows = inData.GetHeight();
        // out_data has inData's size and starts with every pixel set to 0xffffff, whose alpha byte
        // is zero, so the alpha sums begin at 0.
        var out_data = new BitmapBuffer();
        out_data.SetPixelData(new uint[dummyColumns * dummyRows]);
        out_data.SetWidth(dummyColumns);
        out_data.SetHeight(dummyRows);
        PsdEntryFactory.FillColor(ref out_data, SelneNo.Color.FromArgb(0xff_ff_ff));
        var image = (PsdImage2)layer.GetImageContainer().Container;
        var x = 0;
        var sourceIndex = 0;
        uint a0 = 0;
        // Rows and columns are offset by selectionHeight and selectionWidth into the layer image.
        // Starting at max(-offset, 0) keeps the shifted position non-negative, and the breaks
        // below stop at the image's height and width.
        var startRow = Math.Max(-selectionHeight, 0);
        for (; startRow < dummyRows; startRow++)
        {
            if (startRow + selectionHeight >= image.Height)
            {
                break;
            }

            sourceIndex = (startRow * inData.GetWidth()) +
                          Math.Max((-selectionWidth), 0);

            // x indexes the noise data in layer-image coordinates: row (startRow +
            // selectionHeight), column (column + selectionWidth).
            x = (startRow + selectionHeight) * image.Width +
                selectionWidth + Math.Max((-selectionWidth), 0);

            for (var column = Math.Max((-selectionWidth), 0);
                    column < dummyColumns;
                    column++)
            {
                if (column + selectionWidth >= image.Width)
                {
                    break;
                }

                var b = layer.GetNoise()[x];
                // The high and low four bits of the noise value, each minus 8, give a column and a
                // row offset, and averaging with the original position halves them. For example,
                // 0x3C at column 10, row 20 gives -5 and +4, so the target is column 7, row 22.
                var startColumn = column + ((b >> 4) - 8);
                var n = startRow + ((b & 15) - 8);
                startColumn = (startColumn + column) >> 1;
                n = (n + startRow) >> 1;
                if (startColumn < 0
                    || startColumn >= dummyColumns
                    || n < 0
                    || n >= dummyRows)
                {
                    // A target outside the buffer drops this pixel, but both indices still advance
                    // so they stay aligned with column.
                    sourceIndex++;
                    x++;
                    continue;
                }

                a0 = inData.GetPixelData()[sourceIndex] >> 24;
                var offsetIndex = n * dummyColumns + startColumn;
                var a1 = out_data.GetPixelData()[offsetIndex] >> 24;
                // While the summed alpha fits in a byte, the target takes this pixel's RGB and the
                // summed alpha.
                if (a1 + a0 <= 0xff)
                {
                    a1 += a0;
                    out_data.GetPixelData()[offsetIndex] = inData.GetPixelData()[sourceIndex] & 0xff_ffffu | a1 << 24;
                }
                else
                {
                    // On overflow the target becomes opaque, and the excess is written as the
                    // alpha of the pixel to its right, replacing that pixel. For example, 200 +
                    // 100 gives 255 here and 45 next door, unless the target is in the last
                    // column.
                    out_data.GetPixelData()[offsetIndex] =
                        inData.GetPixelData()[sourceIndex] & 0xff_ffffu | 0xff_000000u;

                    if (startColumn + 1 < dummyColumns)
                    {
                        var j0 = a1 + a0 - 0xff;
                        out_data.GetPixelData()[offsetIndex + 1] = inData.GetPixelData()[sourceIndex] & 0xff_ffffu |
                                                                   j0 << 24;
                    }
                }

                sourceIndex++;
                x++;
            }
        }

        // Converts the percentage to a 0–256 fraction: 100 gives 256 and 50 gives 128.
        percentOpacity = percentOpacity * 256 / 100;
        if (percentOpacity == 256)
        {
            // At full opacity the scattered buffer replaces the caller's buffer through the ref
            // parameter, and no blending is done.
            inData = out_data;
            return;
        }

        var targetIndex = 0;
        sourceIndex = 0;
        for (startRow = dummyColumns * dummyRows; startRow > 0; startRow--)
        {
            a0 = out_data.GetPixelData()[targetIndex] >> 24;
            var a1 = inData.GetPixelData()[sourceIndex] >> 24;
            // Moves each original alpha toward the scattered alpha by percentOpacity/256. For
            // example, original 100, scattered 200 and 50 percent give (25600 + 100 * 128) >> 8 =
            // 150. RGB stays from inData.
            a1 = (uint)((a1 << 8) + ((a0 - a1) * percentOpacity) >> 8);
            inData.GetPixelData()[sourceIndex] =
                inData.GetPixelData()[sourceIndex] & 0xff_ffff | a1 << 24;
            targetIndex++;
            sourceIndex++;
        }
    }

    /// <summary>
    /// Blurs only the alpha channel with a separable integer Gaussian, first down every column and
    /// then along every row, and keeps RGB. A zero or negative radius, or an empty buffer, returns
    /// with nothing changed.
    /// </summary>
    public static void GaussianBlur(ref BitmapBuffer data, double radius)
    {
        var channels = 1;
        if (radius <= 0.0)
        {
            return;
        }

        var width = data.GetWidth();
        var height = data.GetHeight();
        if (width < 1 || height < 1)
        {
            return;
        }

        var matrix = new int[Math.Max(width, height) * 2];
        var alphas = new uint[Math.Max(width, height)];
        // The sigma passed on is chosen so that the Gaussian falls to 1/255 at distance radius *
        // 1.4. For example, radius 1 gives a kernel of about 0, 15, 255, 15, 0 and a radiusInt of
        // 2.
        radius = Math.Abs(radius) * 1.4;
        var radiusInt = 0;
        var q = CreateIntegralOfGaussianFuncVals(Math.Sqrt(-(radius * radius) / (2 * Math.Log(1d / 255d))),
            ref radiusInt);

        // Prefix sums of the kernel: sum[k] holds the total of the first k weights, so the weight
        // of any run of offsets is one subtraction.
        var sum = new int[2 * radiusInt + 1];
        sum[0] = 0;
        for (var i = 1; i <= 2 * radiusInt; i++)
        {
            sum[i] = q[i - 1] + sum[i - 1];
        }

        var qq = radiusInt;
        // multiplyer is the total weight used to normalise, and adding half of it before the
        // integer division rounds to the nearest value instead of truncating.
        var multiplyer = sum[qq + radiusInt] - sum[qq - radiusInt];
        var fixedMultiplyer = multiplyer / 2;

        // Vertical pass: for each column, its alphas are gathered into one line, run-length
        // encoded, and each output pixel is then the weighted sum over its kernel window.
        for (var column = 0; column < width; column++)
        {
            var index = width + column;
            for (var row = 0; row < height - 1; row++)
            {
                alphas[row] = data.GetPixelData()[index] >> 24;
                index += width;
            }

            alphas[height - 1] = 0;

            // firstAlpha and lastAlpha weight the part of the kernel that falls beyond the start
            // and end of the line when the window is clipped there.
            uint? firstAlpha = alphas[0];
            var lastAlpha = (int)alphas[height - 1];
            EncodeRLE(alphas, ref matrix, height, out var runLength);
            var offsetIndex = column;
            for (var row = 0; row < height; row++)
            {
                // aMin and aMax clip the window to the line. For example, with radiusInt 2, row 0
                // gets offsets 0 to 2, and its missing offsets -2 and -1 are covered by the
                // firstAlpha term.
                int aMin = row < radiusInt ? -row : -radiusInt;
                int aMax = (height <= row + radiusInt) ? height - row - 1 : radiusInt;
                var tempAlpha = 0;
                var b = aMin;
                var inMatrix = (row + b) * 2;
                if (aMin != -radiusInt)
                {
                    tempAlpha += (int)firstAlpha * (sum[qq + aMin] - sum[qq - radiusInt]);
                }

                // Steps through the window one encoded run at a time, adding run value times the
                // run's weight, and jumps the matrix index past the whole run instead of visiting
                // each sample.
                while (b < aMax)
                {
                    var length = matrix[inMatrix];
                    b += length;
                    if (b > aMax)
                    {
                        b = aMax;
                    }

                    tempAlpha += matrix[inMatrix + 1] * (sum[qq + b] - sum[qq + aMin]);
                    inMatrix += length * 2;
                    aMin = b;
                }

                if (aMax != radiusInt)
                {
                    tempAlpha += lastAlpha * (sum[qq + radiusInt] - sum[qq + aMax]);
                }

                // The normalised, rounded alpha replaces only the alpha byte of the pixel at
                // offsetIndex, which moves down by one row each step.
                data.GetPixelData()[offsetIndex] = (data.GetPixelData()[offsetIndex] & 0xff_ff_ff) |
                                                   (uint)((tempAlpha + fixedMultiplyer) / multiplyer << 24);

                offsetIndex += width;
            }
        }

        // Horizontal pass: the same windowed sum applied along each row of the alpha values that
        // the vertical pass wrote.
        for (var row = 0; row < height; row++)
        {
            var index = row * width + channels;
            for (var column = 0; column < width - 1; column++)
            {
                alphas[column] = data.GetPixelData()[index++] >> 24;
            }

            alphas[width - 1] = 0;
            uint? firstAlpha = alphas[0];
            var lastAlpha = (int)alphas[width - 1];
            EncodeRLE(alphas, ref matrix, width, out var runLength);
            var offsetIndex = row * width;
            for (var column = 0; column < width; column++)
            {
                int aMin = (column < radiusInt) ? -column : -radiusInt;
                int aMax = width <= column + radiusInt ? width - column - 1 : radiusInt;
                var tempAlpha = 0;
                var b = aMin;
                var mIndex = column + b;
                mIndex *= 2;
                if (aMin != -radiusInt)
                {
                    tempAlpha += (int)firstAlpha * (sum[qq + aMin] - sum[qq - radiusInt]);
                }

                while (b < aMax)
                {
                    var length = matrix[mIndex];

                    b += length;
                    if (b > aMax)
                    {
                        b = aMax;
                    }

                    tempAlpha += matrix[mIndex + 1] * (sum[qq + b] - sum[qq + aMin]);
                    mIndex += length * 2;
                    aMin = b;
                }

                if (aMax != radiusInt)
                {
                    tempAlpha += lastAlpha * (sum[qq + radiusInt] - sum[qq + aMax]);
                }

                data.GetPixelData()[offsetIndex] = (data.GetPixelData()[offsetIndex] & 0xff_ff_ff) |
                                                   (uint)((tempAlpha + fixedMultiplyer) / multiplyer << 24);
                offsetIndex++;
            }
        }
    }

    /// <summary>
    /// Builds a record tree named by pattern that holds a mode text record and a container of two
    /// stop groups. The first stop's two double records are set to 0 and the second's to 255, under
    /// the same pair of keys.
    /// </summary>
    internal static NamedGroupRecord CreateGradientBrush(string pattern)
    {
        var mode = new StringRecordObject(new PrefixedValue(StringTable.GetString(1522727023)));
        mode.SetText(StringTable.GetString(1522721478));

        var zeroFirst = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522714677)));
        zeroFirst.SetWeight(0d);
        var zeroSecond = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522722038)));
        zeroSecond.SetWeight(0d);

        var fullFirst = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522714677)));
        fullFirst.SetWeight(255d);
        var fullSecond = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522722038)));
        fullSecond.SetWeight(255d);

        var stops = new ChildContainerRecord(new PrefixedValue(StringTable.GetString(1522722865)));
        stops.Children = new WmfObjectBase[]
        {
            new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522722267)),
                new PrefixedValue(StringTable.GetString(1522721170)),
                StringTable.GetString(1523033245),
                new WmfObjectBase[] { zeroFirst, zeroSecond }),

            new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522722267)),
                new PrefixedValue(StringTable.GetString(1522721170)),
                StringTable.GetString(1523033245),
                new WmfObjectBase[] { fullFirst, fullSecond })
        };

        var c = new WmfObjectBase[] { mode, stops };

        return new NamedGroupRecord(new PrefixedValue(pattern),
            new PrefixedValue(StringTable.GetString(1522721460)),
            StringTable.GetString(1523033245),
            c);
    }

    /// <summary>
    /// Returns an odd-length kernel of 255 * exp(-i² / (2σ²)) with 255 at the centre and mirrored
    /// sides. Through n it reports the half-width, which is the number of weights on each side.
    /// </summary>
    private static int[] CreateIntegralOfGaussianFuncVals(double variance, ref int n)
    {
        var twoSigmaSquare = 2.0 * variance * variance;
        // t is twice the distance at which the curve drops to 1/255, rounded up, and it is bumped
        // to an odd count. For example, t = 4 gives 5 weights and a half-width of 2.
        var t = Math.Ceiling(Math.Sqrt(-twoSigmaSquare * Math.Log(1.0 / 255.0))) * 2;
        n = ((int)t);
        if (n % 2 == 0)
        {
            ++n;
        }

        var integralOfGaussianFuncVals = new int[n];
        n /= 2;
        integralOfGaussianFuncVals[n] = 255;
        for (var i = 1; i <= n; i++)
        {
            {
                var val = (int)(Math.Exp(-(i * i) / twoSigmaSquare) * 255.0);
                integralOfGaussianFuncVals[n - i] = val;
                integralOfGaussianFuncVals[n + i] = val;
            }
        }

        return integralOfGaussianFuncVals;
    }

    private static void EncodeRLE(uint[] input, ref int[] runLengths, int length, out int lengthOut)
    {
        var i = 0;
        var oldValue = input[i];
        var startIndex = 0;
        lengthOut = 0;
        for (var j = 1; j < length; j++)
        {
            if (input[i] != oldValue)
            {
                // When the value seen differs from the current run, one countdown pair is written
                // for each position from the run start up to j - 1, and a new run begins at j.
                for (var k = startIndex; k < j; k++)
                {
                    runLengths[lengthOut++] = j - k;
                    runLengths[lengthOut++] = (int)oldValue;
                }

                startIndex = j;
                oldValue = input[i];
            }

            i++;
        }

        // The last run is flushed here, since the loop above writes a run only when a different
        // value follows it.
        for (var j = startIndex; j < length; j++)
        {
            runLengths[lengthOut++] = length - j;
            runLengths[lengthOut++] = (int)oldValue;
        }
    }
}
