/*
 * Static helpers that edit 32-bit ARGB pixel buffers in place: the top byte of each uint is alpha
 * and the low 24 bits are color. Most operations work on the alpha channel, copying, masking,
 * thresholding, displacing or blurring it. Fill, SetColorKeepAlpha, ShiftPixels and the paste and
 * copy methods overwrite or move whole pixels. The array returned by GetPixels is written
 * directly, and several methods throw PsdImageException for a null buffer or mismatched sizes. Two
 * helpers map descriptor records to GradientKind and build a gradient descriptor.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[TagAttribute]
internal sealed class PixelBufferOps
{
    /// <summary>
    /// Writes the color's ARGB value, alpha included, into every pixel.
    /// </summary>
    public static void Fill(ref PixelBuffer buffer, Color color)
    {
        if (buffer == null)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312981718));
        }
        uint argb = (uint)color.ToArgb();
        uint[] pixels = buffer.GetPixels();
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = argb;
        }
    }

    /// <summary>
    /// Keeps each target pixel's color bits and replaces its alpha with the source pixel's alpha.
    /// Both buffers must have the same pixel count, or PsdImageException is thrown.
    /// </summary>
    public static void CopyAlphaChannel(ref PixelBuffer target, PixelBuffer source)
    {
        if (target == null || source == null)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312981718));
        }
        if (target.GetPixels().Length != source.GetPixels().Length)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312981755));
        }
        uint[] targetPixels = target.GetPixels();
        uint[] sourcePixels = source.GetPixels();
        for (int i = 0; i < sourcePixels.Length; i++)
        {
            uint targetPixel = targetPixels[i];
            uint sourcePixel = sourcePixels[i];
            targetPixels[i] = (targetPixel & 16777215U) | (sourcePixel & 4278190080U);
        }
    }

    /// <summary>
    /// Compares the record's enum class name against six fixed names. Any other name throws
    /// ResourceException2.
    /// </summary>
    public static GradientKind GetGradientType(EnumTypeRecord record)
    {
        string text = record.GetEnumName().GetClassName();
        if (text == StringDecoder.DecodeString(312975060))
        {
            return GradientKind.Linear;
        }
        if (text == StringDecoder.DecodeString(312975083))
        {
            return GradientKind.Radial;
        }
        if (text == StringDecoder.DecodeString(312975290))
        {
            return GradientKind.Angle;
        }
        if (text == StringDecoder.DecodeString(312975102))
        {
            return GradientKind.Reflected;
        }
        if (text == StringDecoder.DecodeString(312975093))
        {
            return GradientKind.Diamond;
        }
        if (text == StringDecoder.DecodeString(312974984))
        {
            return GradientKind.ShapeBurst;
        }
        throw new ResourceException2(StringDecoder.DecodeString(312981648));
    }

    /// <summary>
    /// Fills count elements starting at offset by doubling. One element is written directly, then
    /// each Buffer.BlockCopy duplicates the prefix already filled. For count 5 the copies after the
    /// first write are 1, 2 and 1 elements. Sizes are in bytes, four per uint.
    /// </summary>
    public static void FillRange(ref uint[] array, int offset, uint value, int count)
    {
        if (count <= 0)
        {
            return;
        }
        array[offset] = value;
        int byteOffset = offset * 4;
        int remaining = count;
        remaining *= 4;
        remaining -= 4;
        int copied = 4;
        // Each copy reads only filled elements, because its source range ends where its
        // destination begins. The last copy is trimmed to what remains.
        while (remaining > 0)
        {
            Buffer.BlockCopy(array, byteOffset, array, byteOffset + copied, (remaining < copied) ? remaining : copied);
            remaining -= copied;
            copied <<= 1;
        }
    }

    /// <summary>
    /// Scales each pixel's alpha by the inverse of the mask's alpha as alpha * (255 - maskAlpha)
    /// &gt;&gt; 8. Mask alpha 255 clears the pixel, while mask alpha 0 turns 255 into 254.
    /// </summary>
    public static void MultiplyAlphaByMask(ref PixelBuffer target, PixelBuffer mask)
    {
        uint[] pixels = target.GetPixels();
        uint[] maskPixels = mask.GetPixels();
        if (target == null || mask == null)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312981718));
        }
        if (target.GetPixels().Length != mask.GetPixels().Length)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312981755));
        }
        int maskIndex = 0;
        int pixelIndex = 0;
        // The loop count comes from the mask's dimensions, not from the array length.
        int remaining = mask.GetWidth() * mask.GetHeight();
        while (remaining > 0)
        {
            int maskAlpha = (int)(maskPixels[maskIndex] >> 24);
            int alpha = (int)(pixels[pixelIndex] >> 24);
            alpha = alpha * (255 - maskAlpha) >> 8;
            pixels[pixelIndex] = ((pixels[pixelIndex] & 16777215U) | (uint)((uint)alpha << 24));
            maskIndex++;
            pixelIndex++;
            remaining--;
        }
    }

    /// <summary>
    /// Moves content by dx columns and then by dy rows, filling vacated pixels with fillColor. A
    /// shift at least as large as the width or height fills the whole buffer and returns, skipping
    /// any shift still pending.
    /// </summary>
    public static void ShiftPixels(ref PixelBuffer buffer, int dx, int dy, uint fillColor)
    {
        if (buffer == null)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312981718));
        }
        uint[] array = buffer.GetPixels();
        if (dx != 0)
        {
            if (Math.Abs(dx) >= buffer.GetWidth())
            {
                Fill(ref buffer, Color.FromArgb((int)fillColor));
                return;
            }
            int keptWidth = buffer.GetWidth() - Math.Abs(dx);
            for (int i = 0; i < buffer.GetHeight(); i++)
            {
                int rowStart = i * buffer.GetWidth();
                // A right shift copies each row backward so that no source pixel is overwritten
                // before it is read. A left shift copies forward for the same reason.
                if (dx > 0)
                {
                    for (int j = keptWidth - 1; j >= 0; j--)
                    {
                        array[rowStart + j + dx] = array[rowStart + j];
                    }
                    for (int k = 0; k < dx; k++)
                    {
                        array[k + rowStart] = fillColor;
                    }
                }
                else
                {
                    for (int l = 0; l < keptWidth; l++)
                    {
                        array[rowStart + l] = array[rowStart + l - dx];
                    }
                    int m = 0;
                    while (m < -dx)
                    {
                        array[m + rowStart + keptWidth] = fillColor;
                        m++;
                    }
                }
            }
        }
        if (dy != 0)
        {
            if (Math.Abs(dy) >= buffer.GetHeight())
            {
                Fill(ref buffer, Color.FromArgb((int)fillColor));
                return;
            }
            int keptHeight = buffer.GetHeight() - Math.Abs(dy);
            array = buffer.GetPixels();
            int start = 0;
            if (dy > 0)
            {
                // Vertical shifts move whole rows as width-sized blocks of the flat array, with
                // the same backward or forward order as horizontal shifts.
                for (int m = keptHeight * buffer.GetWidth() - 1; m >= 0; m--)
                {
                    array[start + m + dy * buffer.GetWidth()] = array[start + m];
                }
                for (int n = 0; n < dy * buffer.GetWidth(); n++)
                {
                    array[n + start] = fillColor;
                }
                return;
            }
            for (int p = 0; p < keptHeight * buffer.GetWidth(); p++)
            {
                array[start + p] = array[start + p - dy * buffer.GetWidth()];
            }
            for (int q = 0; q < -dy * buffer.GetWidth(); q++)
            {
                array[q + start + keptHeight * buffer.GetWidth()] = fillColor;
            }
        }
    }

    /// <summary>
    /// The default background is fully transparent: zero alpha with every color bit set.
    /// </summary>
    public static void PasteAt(ref PixelBuffer target, PixelBuffer source, int x, int y)
    {
        PasteAt(ref target, source, x, y, Color.FromArgb(16777215));
    }

    /// <summary>
    /// Clears target to background, then copies source row by row with its top-left corner at (x,
    /// y). Nothing is clipped, so source must fit inside target at that position or
    /// Buffer.BlockCopy throws.
    /// </summary>
    public static void PasteAt(ref PixelBuffer target, PixelBuffer source, int x, int y, Color background)
    {
        if (target == null || source == null)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312981718));
        }
        Fill(ref target, background);
        // Offsets are in bytes, four per pixel. Each side advances by its own buffer's row width.
        int targetOffset = 4 * (y * target.GetWidth() + x);
        int sourceOffset = 0;
        int rowBytes = source.GetWidth() * 4;
        int rows = source.GetHeight();
        while (rows > 0)
        {
            Buffer.BlockCopy(source.GetPixels(), sourceOffset, target.GetPixels(), targetOffset, rowBytes);
            targetOffset += target.GetWidth() * 4;
            sourceOffset += source.GetWidth() * 4;
            rows--;
        }
    }

    /// <summary>
    /// Works the other way from PasteAt: fills the whole target with the target-sized window of
    /// source whose top-left corner is (x, y). Target is not cleared first, and the window must lie
    /// within source.
    /// </summary>
    public static void CopyRegionFrom(PixelBuffer target, PixelBuffer source, int x, int y)
    {
        if (target == null || source == null)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312981718));
        }
        int sourceOffset = 4 * (y * source.GetWidth() + x);
        int targetOffset = 0;
        int rowBytes = target.GetWidth() * 4;
        int rows = target.GetHeight();
        while (rows > 0)
        {
            Buffer.BlockCopy(source.GetPixels(), sourceOffset, target.GetPixels(), targetOffset, rowBytes);
            targetOffset += target.GetWidth() * 4;
            sourceOffset += source.GetWidth() * 4;
            rows--;
        }
    }

    /// <summary>
    /// Replaces the color bits of every pixel while keeping each pixel's alpha. The color's own
    /// alpha is ignored.
    /// </summary>
    public static void SetColorKeepAlpha(ref PixelBuffer buffer, Color color)
    {
        if (buffer == null)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312981718));
        }
        uint[] array = buffer.GetPixels();
        int rgb = color.ToArgb() & 16777215;
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = ((array[i] & 4278190080U) | (uint)rgb);
        }
    }

    /// <summary>
    /// Makes every pixel fully opaque, except that with scaleLowAlpha an alpha below 24 is
    /// multiplied by ten: 20 becomes 200, 0 stays 0, and 30 becomes 255. The product is at most
    /// 230, so it fits the alpha byte.
    /// </summary>
    public static void ThresholdAlpha(ref PixelBuffer buffer, bool scaleLowAlpha)
    {
        uint[] array = buffer.GetPixels();
        int index = 0;
        int remaining = buffer.GetWidth() * buffer.GetHeight();
        while (remaining > 0)
        {
            uint alpha = array[index] >> 24;
            if (scaleLowAlpha && alpha < 24U)
            {
                array[index] = ((array[index] & 16777215U) | alpha * 10U << 24);
            }
            else
            {
                array[index] = ((array[index] & 16777215U) | 4278190080U);
            }
            index++;
            remaining--;
        }
    }

    /// <summary>
    /// Scatters each pixel's alpha to a nearby spot chosen by the layer effects' random bytes. The
    /// result is then blended with the original alpha by strength, given as a percentage.
    /// </summary>
    public static void ApplyDisplacement(ref PixelBuffer target, int strength, int offsetX, int offsetY, PsdLayerEffects effects)
    {
        int width = target.GetWidth();
        int height = target.GetHeight();
        PixelBuffer displaced = new PixelBuffer();
        displaced.SetPixels(new uint[width * height]);
        displaced.SetWidth(width);
        displaced.SetHeight(height);
        Fill(ref displaced, Color.FromArgb(16777215));
        // The random bytes are indexed in the coordinates of the whole PsdImage that holds the
        // layer. offsetX and offsetY place this buffer within that image, and pixels falling
        // outside it are skipped.
        PsdImage image = (PsdImage)effects.GetLayer().Container;
        for (int row = Math.Max(-offsetY, 0); row < height; row++)
        {
            if (row + offsetY >= image.Height)
            {
                break;
            }
            int sourceIndex = row * target.GetWidth() + Math.Max(-offsetX, 0);
            int randIndex = (row + offsetY) * image.Width + offsetX + Math.Max(-offsetX, 0);
            for (int col = Math.Max(-offsetX, 0); col < width; col++)
            {
                if (col + offsetX >= image.Width)
                {
                    break;
                }
                byte rand = effects.GetRandData()[randIndex];
                // The high nibble moves x and the low nibble moves y by -8 to +7, and averaging
                // with the original position halves that. Byte 0 moves a pixel by -4 on both axes,
                // and byte 255 moves it by +3.
                int x = col + (rand >> 4) - 8;
                int y = row + (rand & 15) - 8;
                x = (x + col) >> 1;
                y = (y + row) >> 1;
                if (x < 0 || x >= width || y < 0 || y >= height)
                {
                    sourceIndex++;
                    randIndex++;
                }
                else
                {
                    uint sourceAlpha = target.GetPixels()[sourceIndex] >> 24;
                    int targetIndex = y * width + x;
                    uint targetAlpha = displaced.GetPixels()[targetIndex] >> 24;
                    // Alpha accumulates at the destination. Past 255 the pixel becomes opaque and
                    // the excess spills into the pixel to its right, if there is one. The last
                    // pixel to land supplies the color.
                    if (targetAlpha + sourceAlpha <= 255U)
                    {
                        targetAlpha += sourceAlpha;
                        displaced.GetPixels()[targetIndex] = (target.GetPixels()[sourceIndex] & 16777215U | targetAlpha << 24);
                    }
                    else
                    {
                        displaced.GetPixels()[targetIndex] = (target.GetPixels()[sourceIndex] & 16777215U | 4278190080U);
                        if (x + 1 < width)
                        {
                            uint overflow = targetAlpha + sourceAlpha - 255U;
                            displaced.GetPixels()[targetIndex + 1] = (target.GetPixels()[sourceIndex] & 16777215U | overflow << 24);
                        }
                    }
                    sourceIndex++;
                    randIndex++;
                }
            }
        }
        // Converts the percentage to a 0 to 256 scale: 50 becomes 128. 100 becomes 256, which
        // replaces target with the displaced buffer outright.
        strength *= 256;
        strength /= 100;
        if (strength == 256)
        {
            target = displaced;
            return;
        }
        int displacedIndex = 0;
        int pixelIndex = 0;
        int remaining = width * height;
        while (remaining > 0)
        {
            uint displacedAlpha = displaced.GetPixels()[displacedIndex] >> 24;
            uint alpha = target.GetPixels()[pixelIndex] >> 24;
            // Blends linearly toward the displaced alpha. Alpha 200, displaced alpha 100 and
            // strength 128 give (51200 - 12800) >> 8 = 150.
            alpha = (uint)((long)(alpha << 8) + (long)(displacedAlpha - alpha) * strength >> 8);
            target.GetPixels()[pixelIndex] = (target.GetPixels()[pixelIndex] & 16777215U | alpha << 24);
            displacedIndex++;
            pixelIndex++;
            remaining--;
        }
    }

    /// <summary>
    /// Blurs only the alpha channel in place with an integer Gaussian kernel, first down each
    /// column and then along each row. A radius of zero or below, or an empty buffer, leaves the
    /// pixels unchanged.
    /// </summary>
    public static void ApplyGaussianBlur(ref PixelBuffer buffer, double radius)
    {
        int divisor = 1;
        int halfSize = 0;
        if (radius <= 0.0)
        {
            return;
        }
        int width = buffer.GetWidth();
        int height = buffer.GetHeight();
        if (width < 1 || height < 1)
        {
            return;
        }
        int[] runs = new int[Math.Max(width, height) * 2];
        uint[] line = new uint[Math.Max(width, height)];
        // Widens the radius by 1.4, then picks sigma so that the kernel falls to 1/255 of its peak
        // at that distance. Radius 5 becomes 7, giving sigma of about 2.10 and a kernel reaching
        // about 7 pixels each way.
        radius = Math.Abs(radius) * 1.4;
        int[] kernel = BuildGaussianKernel(Math.Sqrt(-(radius * radius) / (2.0 * Math.Log(0.00392156862745098))), ref halfSize);
        // sums holds prefix sums of the kernel weights, so the weight over any span of offsets is
        // the difference of two entries. This lets a whole run of equal alpha values be weighted
        // with one multiplication.
        int[] sums = new int[2 * halfSize + 1];
        sums[0] = 0;
        int center = halfSize;
        for (int i = 1; i <= halfSize * 2; i++)
        {
            sums[i] = kernel[center + i - halfSize - 1] + sums[i - 1];
        }
        divisor = sums[center + halfSize] - sums[center - halfSize];
        // Half the divisor is added before dividing, to round to nearest.
        int rounding = divisor / 2;
        for (int col = 0; col < width; col++)
        {
            int index = width + col;
            for (int row = 0; row < height - 1; row++)
            {
                line[row] = buffer.GetPixels()[index] >> 24;
                index += width;
            }
            line[height - 1] = 0U;
            uint[] columnValues = line;
            int first = (int)columnValues[0];
            int last = (int)columnValues[height - 1];
            BuildRunLengths(columnValues, ref runs, height, out _);
            int target = col;
            for (int row = 0; row < height; row++)
            {
                // from and to clip the kernel window to the line. The part hanging over either end
                // is weighted with the line's first or last value.
                int from = (row < halfSize) ? (-row) : (-halfSize);
                int to = (height <= row + halfSize) ? (height - row - 1) : halfSize;
                int sum = 0;
                int pos = from;
                int runIndex = (row + pos) * 2;
                if (from != -halfSize)
                {
                    sum += first * (sums[center + from] - sums[center - halfSize]);
                }
                // Walks the runs inside the window. Each run adds its value times the weight of
                // the offsets it covers, and runIndex jumps ahead by the run's remaining length.
                while (pos < to)
                {
                    int runLength = runs[runIndex];
                    pos += runLength;
                    if (pos > to)
                    {
                        pos = to;
                    }
                    sum += runs[runIndex + 1] * (sums[center + pos] - sums[center + from]);
                    runIndex += runLength * 2;
                    from = pos;
                }
                if (to != halfSize)
                {
                    sum += last * (sums[center + halfSize] - sums[center + to]);
                }
                buffer.GetPixels()[target] = ((buffer.GetPixels()[target] & 16777215U) | (uint)((sum + rounding) / divisor << 24));
                target += width;
            }
        }
        // The row pass repeats the same steps on the column-blurred alpha, so together the two
        // passes give a two-dimensional blur.
        for (int row = 0; row < height; row++)
        {
            int index = row * width + 1;
            for (int col = 0; col < width - 1; col++)
            {
                line[col] = buffer.GetPixels()[index++] >> 24;
            }
            line[width - 1] = 0U;
            uint[] rowValues = line;
            int first = (int)rowValues[0];
            int last = (int)rowValues[width - 1];
            BuildRunLengths(rowValues, ref runs, width, out _);
            int target = row * width;
            for (int col = 0; col < width; col++)
            {
                int from = (col < halfSize) ? (-col) : (-halfSize);
                int to = (width <= col + halfSize) ? (width - col - 1) : halfSize;
                int sum = 0;
                int pos = from;
                int runIndex = (col + pos) * 2;
                if (from != -halfSize)
                {
                    sum += first * (sums[center + from] - sums[center - halfSize]);
                }
                while (pos < to)
                {
                    int runLength = runs[runIndex];
                    pos += runLength;
                    if (pos > to)
                    {
                        pos = to;
                    }
                    sum += runs[runIndex + 1] * (sums[center + pos] - sums[center + from]);
                    runIndex += runLength * 2;
                    from = pos;
                }
                if (to != halfSize)
                {
                    sum += last * (sums[center + halfSize] - sums[center + to]);
                }
                buffer.GetPixels()[target] = ((buffer.GetPixels()[target] & 16777215U) | (uint)((sum + rounding) / divisor << 24));
                target++;
            }
        }
    }

    /// <summary>
    /// Builds a descriptor class named name holding a text item and a container of two class
    /// definitions. The first definition has both numeric fields set to 0, and the second has both
    /// set to 255.
    /// </summary>
    internal static ClassDefinition CreateGradientFill(string name)
    {
        KeyedStreamBlock[] items = new KeyedStreamBlock[2];
        StringValueItem nameItem = new StringValueItem(new ClassIdentifier(StringDecoder.DecodeString(312975050)));
        nameItem.SetText(StringDecoder.DecodeString(312981587));
        items[0] = nameItem;

        ContainerRecord container = new ContainerRecord(new ClassIdentifier(StringDecoder.DecodeString(312979168)));
        KeyedStreamBlock[] types = new KeyedStreamBlock[2];

        KeyedStreamBlock[] firstValues = new KeyedStreamBlock[2];
        NumericAttribute firstLow = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312971065)));
        firstLow.SetValue(0.0);
        firstValues[0] = firstLow;
        NumericAttribute firstHigh = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312980131)));
        firstHigh.SetValue(0.0);
        firstValues[1] = firstHigh;
        types[0] = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312980310)), new ClassIdentifier(StringDecoder.DecodeString(312981279)), StringDecoder.DecodeString(312671224), firstValues);

        KeyedStreamBlock[] secondValues = new KeyedStreamBlock[2];
        NumericAttribute secondLow = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312971065)));
        secondLow.SetValue(255.0);
        secondValues[0] = secondLow;
        NumericAttribute secondHigh = new NumericAttribute(new ClassIdentifier(StringDecoder.DecodeString(312980131)));
        secondHigh.SetValue(255.0);
        secondValues[1] = secondHigh;
        types[1] = new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312980310)), new ClassIdentifier(StringDecoder.DecodeString(312981279)), StringDecoder.DecodeString(312671224), secondValues);

        container.Types = types;
        items[1] = container;
        return new ClassDefinition(new ClassIdentifier(name), new ClassIdentifier(StringDecoder.DecodeString(312981605)), StringDecoder.DecodeString(312671224), items);
    }

    /// <summary>
    /// Returns integer weights with 255 at the centre and exp(-i*i / (2 sigma^2)) * 255 at offset
    /// i. The size is twice the ceiling of the distance where that drops to 1/255, made odd.
    /// halfSize is passed back through the ref parameter.
    /// </summary>
    private static int[] BuildGaussianKernel(double sigma, ref int halfSize)
    {
        double twoSigmaSquared = 2.0 * sigma * sigma;
        int size = (int)(Math.Ceiling(Math.Sqrt(-twoSigmaSquared * Math.Log(0.00392156862745098))) * 2.0);
        if (size % 2 == 0)
        {
            size++;
        }
        int[] kernel = new int[size];
        halfSize = size / 2;
        int center = halfSize;
        kernel[center] = 255;
        for (int i = 1; i <= halfSize; i++)
        {
            int value = (int)(Math.Exp(-(double)(i * i) / twoSigmaSquared) * 255.0);
            kernel[center - i] = value;
            kernel[center + i] = value;
        }
        return kernel;
    }

    /// <summary>
    /// Writes one pair per position into runs. Entry 2*j holds the count of positions left in j's
    /// run, including j, and 2*j+1 holds the run's value. runCount counts the ints written.
    /// </summary>
    private static void BuildRunLengths(uint[] values, ref int[] runs, int count, out int runCount)
    {
        int index = 0;
        uint current = values[index];
        int runStart = 0;
        runCount = 0;
        int i;
        for (i = 1; i < count; i++)
        {
            if (values[index] != current)
            {
                for (int j = runStart; j < i; j++)
                {
                    runs[runCount++] = i - j;
                    runs[runCount++] = (int)current;
                }
                runStart = i;
                current = values[index];
            }
            index++;
        }
        for (int k = runStart; k < i; k++)
        {
            runs[runCount++] = i - k;
            runs[runCount++] = (int)current;
        }
    }
}
