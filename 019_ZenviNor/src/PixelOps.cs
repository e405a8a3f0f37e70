/*
 * Static helpers over PixelBuffer images whose uint pixels hold alpha in bits 24-31 and RGB in the
 * low 24 bits. They fill, shift and copy pixels, move or cut alpha between buffers of equal
 * length, scatter alpha through a noise table, and blur the alpha channel with a separable
 * Gaussian sped up by run-length coding. They also parse gradient type names and build gradient
 * descriptors. The blur relies on BuildKernel and EncodeRuns, and ShiftPixels and PasteRegion
 * reuse FillWithColor. Several methods reject null buffers with PsdImageException.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal sealed class PixelOps
{
    public static void FillWithColor(ref PixelBuffer image, Color color)
    {
        if (image == null)
        {
            throw new PsdImageException("Invalid image");
        }
        // Covers the whole pixel array by its length, not by width times height.
        for (int i = 0; i < image.GetPixels().Length; i++)
        {
            image.GetPixels()[i] = (uint)color.ToArgb();
        }
    }

    public static void TransferAlpha(ref PixelBuffer image, PixelBuffer mask)
    {
        if (image == null || mask == null)
        {
            throw new PsdImageException("Invalid image");
        }

        if (image.GetPixels().Length != mask.GetPixels().Length)
        {
            throw new PsdImageException("Sizes of image and mask should be equal");
        }

        uint[] pixels = image.GetPixels();
        uint[] maskPixels = mask.GetPixels();
        for (int n = 0, i = 0; i < image.GetPixels().Length; i++)
        {
            // Keeps the image's RGB and takes the mask's alpha byte: 0x80112233 with mask
            // 0x40FFFFFF becomes 0x40112233.
            pixels[n] = pixels[n] & 0x00ffffff | maskPixels[i] & 0xff000000;
            n++;
        }
    }

    public static GradientKind ParseGradientType(DualStringLayer type)
    {
        // Matching is exact and case-sensitive, and any other caption throws FormatException.
        switch (type.get_Caption().GetString2())
        {
            case "linr":
                return GradientKind.Linear;

            case "radl":
                return GradientKind.Radial;

            case "angl":
                return GradientKind.Angle;

            case "reflS":
                return GradientKind.Reflected;

            case "Dmnd":
                return GradientKind.Diamond;

            case "shapeburst":
                return GradientKind.ShapeBurst;
        }

        throw new FormatException("Invalid gradient style stream");
    }

    public static void FillRowRepeat(ref uint[] aArr, int index, uint value, int count)
    {
        // A count of zero or less leaves the array untouched.
        if (count <= 0)
        {
            return;
        }

        // Seeds one element and then doubles the filled block with Buffer.BlockCopy, using byte
        // offsets of 4 per uint. For count 5, copies of 4, 8 and 4 bytes fill elements index
        // through index+4. Each copy lands right after the block it reads, so source and
        // destination never overlap.
        aArr[index] = value;
        int start = index * 4;
        int offs = count * 4;
        offs -= 4;
        int n = 4;
        while (offs > 0)
        {
            Buffer.BlockCopy(aArr, start, aArr, start + n, offs < n ? offs : n);
            offs -= n;
            n *= 2;
        }
    }

    public static void CutOutAlpha(ref PixelBuffer image, PixelBuffer mask)
    {
        uint[] pixels;
        uint[] maskPixels;
        if (image == null || mask == null)
        {
            throw new PsdImageException("Invalid image");
        }

        if (image.GetPixels().Length != mask.GetPixels().Length)
        {
            throw new PsdImageException("Sizes of image and mask should be equal");
        }

        pixels = image.GetPixels();
        maskPixels = mask.GetPixels();
        for (int n = 0, i = 0; i < (mask.GetWidth() * mask.GetHeight()); i++)
        {
            int maskAlpha = (int)(maskPixels[i] >> 24);
            int alpha = (int)(pixels[n] >> 24);
            // Scales image alpha by the inverse of the mask alpha and divides by 256: alpha 200
            // with mask 128 gives 200*127>>8 = 99, and with mask 0 it gives 200*255>>8 = 199.
            alpha = alpha * (255 - maskAlpha) >> 8;
            pixels[n] = pixels[n] & 0x00ffffff | (((uint)alpha) << 24);
            n++;
        }
    }

    public static void ShiftPixels(ref PixelBuffer image, int offsetHorizontal, int offsetVertical, uint border)
    {
        if (image == null)
        {
            throw new PsdImageException("Invalid image");
        }

        uint[] pixels = image.GetPixels();
        int width, height;
        // The horizontal shift runs first, row by row. An offset as wide as the image or wider
        // fills every pixel with border and returns, so no vertical shift happens in that case.
        if (offsetHorizontal != 0)
        {
            if (Math.Abs(offsetHorizontal) >= image.GetWidth())
            {
                FillWithColor(ref image, Color.FromArgb((int)border));
                return;
            }

            int remainWidth = image.GetWidth() - Math.Abs(offsetHorizontal);
            for (height = 0; height < image.GetHeight(); height++)
            {
                int offset = height * image.GetWidth();
                if (offsetHorizontal > 0)
                {
                    // A positive offset moves pixels right, copying from the right end so no
                    // source pixel is overwritten before it is read. With width 5 and offset 2,
                    // pixels 0-2 move to 2-4 and pixels 0-1 become border.
                    for (width = remainWidth - 1; width >= 0; width--)
                    {
                        pixels[offset + width + offsetHorizontal] = pixels[offset + width];
                    }

                    for (int index = 0; index < offsetHorizontal; index++)
                    {
                        pixels[index + offset] = border;
                    }

                    continue;
                }

                // A negative offset moves pixels left, copying from the left end, and the last
                // -offset pixels of the row become border.
                for (width = 0; width < remainWidth; width++)
                {
                    pixels[offset + width] = pixels[offset + width - offsetHorizontal];
                }

                for (int index = 0; index < -offsetHorizontal; index++)
                {
                    pixels[index + offset + remainWidth] = border;
                }
            }
        }

        if (offsetVertical != 0)
        {
            if (Math.Abs(offsetVertical) >= image.GetHeight())
            {
                FillWithColor(ref image, Color.FromArgb((int)border));
                return;
            }

            // The vertical shift treats each row as a block of width pixels. A positive offset
            // moves rows down, copying from the bottom; a negative one moves them up. Vacated rows
            // become border, and an offset of the full height or more fills the whole image.
            int remainHeight = image.GetHeight() - Math.Abs(offsetVertical);
            pixels = image.GetPixels();
            int offset = 0;
            if (offsetVertical > 0)
            {
                for (int index = (remainHeight * image.GetWidth()) - 1; index >= 0; index--)
                {
                    pixels[offset + index + (offsetVertical * image.GetWidth())] = pixels[offset + index];
                }

                for (int index = 0; index < (offsetVertical * image.GetWidth()); index++)
                {
                    pixels[index + offset] = border;
                }

                return;
            }

            for (width = 0; width < (remainHeight * image.GetWidth()); width++)
            {
                pixels[offset + width] = pixels[offset + width - (offsetVertical * image.GetWidth())];
            }

            for (int index = 0; index < (-offsetVertical * image.GetWidth()); index++)
            {
                pixels[index + offset + (remainHeight * image.GetWidth())] = border;
            }
        }
    }

    public static void PasteRegion(ref PixelBuffer imageDest, PixelBuffer imageSrc, int x, int y)
    {
        // The default background is 0x00FFFFFF: white RGB with zero alpha.
        PasteRegion(ref imageDest, imageSrc, x, y, Color.FromArgb(0xffffff));
    }

    public static void PasteRegion(ref PixelBuffer imageDest, PixelBuffer imageSrc, int x, int y, Color backgroundFill)
    {
        if (imageDest == null || imageSrc == null)
        {
            throw new PsdImageException("Invalid image");
        }

        // The whole destination is cleared first, so only the pasted rectangle keeps content.
        FillWithColor(ref imageDest, backgroundFill);

        // This is the byte offset of (x, y) in the destination. Each row copies the source width
        // in bytes, then each offset steps by its own row width in bytes. There is no clipping:
        // the source must fit at (x, y), or Buffer.BlockCopy throws ArgumentException.
        int offset = 4 * ((y * imageDest.GetWidth()) + x);
        int offsetSrc = 0;
        int width = imageSrc.GetWidth() * 4;
        for (int height = imageSrc.GetHeight(); height > 0; height--)
        {
            Buffer.BlockCopy(imageSrc.GetPixels(), offsetSrc, imageDest.GetPixels(), offset, width);
            offset += imageDest.GetWidth() * 4;
            offsetSrc += imageSrc.GetWidth() * 4;
        }
    }

    public static void CopyRegion(PixelBuffer imageDest, PixelBuffer imageSrc, int x, int y)
    {
        if (imageDest == null || imageSrc == null)
        {
            throw new PsdImageException("Invalid image");
        }

        // The reverse of PasteRegion: the destination's size selects a window of the source
        // starting at (x, y), copied row by row. That window must lie inside the source.
        int offsetSrc = 4 * ((y * imageSrc.GetWidth()) + x);
        int offsetDst = 0;
        int width = imageDest.GetWidth() * 4;
        for (int height = imageDest.GetHeight(); height > 0; height--)
        {
            Buffer.BlockCopy(imageSrc.GetPixels(), offsetSrc, imageDest.GetPixels(), offsetDst, width);
            offsetDst += imageDest.GetWidth() * 4;
            offsetSrc += imageSrc.GetWidth() * 4;
        }
    }

    public static void SetColorKeepAlpha(ref PixelBuffer image, Color color)
    {
        if (image == null)
        {
            throw new PsdImageException("Invalid image");
        }

        uint[] pixels = image.GetPixels();
        // Keeps each pixel's alpha byte and replaces the low 24 bits with the color's RGB.
        int argb = color.ToArgb() & 0xffffff;
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = (pixels[i] & 0xff000000) | (uint)argb;
        }
    }

    public static void NormalizeAlpha(ref PixelBuffer image, bool premultipliedAlpha)
    {
        uint[] pixels = image.GetPixels();
        for (int offset = 0, index = image.GetWidth() * image.GetHeight(); index > 0; index--)
        {
            uint alpha = pixels[offset] >> 24;
            // With premultipliedAlpha, alpha below 24 is multiplied by 10 (20 becomes 200, at most
            // 230). Every other case sets alpha to 255.
            if (premultipliedAlpha && alpha < 24)
            {
                pixels[offset] = (pixels[offset] & 0x00ffffff) | (uint)((alpha * 10) << 24);
            }
            else
            {
                pixels[offset] = (pixels[offset] & 0x00ffffff) | 0xff000000;
            }

            offset++;
        }
    }

    public static void ApplyKernelFilter(ref PixelBuffer image, int angle, int distance, int size, PsdLayer layerResources)
    {
        int offset;
        uint result;
        PixelBuffer temp;
        int x, y;
        int width = image.GetWidth(), height = image.GetHeight();
        temp = new PixelBuffer();
        temp.SetPixels(new uint[width * height]);
        temp.SetWidth(width);
        temp.SetHeight(height);
        // The temp buffer starts as 0x00FFFFFF, so its alpha accumulates from zero.
        FillWithColor(ref temp, Color.FromArgb((int)0xffffff));
        int tempOffset;
        uint alpha;
        int dx, dy, g;
        // The raster owner's GetDpiX and GetDpiY bound the noise byte table. GetDpiX serves as its
        // row stride and column limit, and GetDpiY as its row limit.
        PsdImage2 effect = (PsdImage2)(object)layerResources.GetRaster().GetOwner();
        // Loops start at max(-size,0) and max(-distance,0) so the table row y+size and column
        // x+distance never go negative. Reaching the table's edge ends the scan or the row.
        for (y = Math.Max(-size, 0); y < height; y++)
        {
            if (y + size >= effect.GetDpiY())
            {
                // The table don't contain the row. Break
                break;
            }

            g = y * image.GetWidth() + Math.Max(-distance, 0);
            int offset2 = (y + size) * effect.GetDpiX() + distance + Math.Max(-distance, 0);
            for (x = Math.Max(-distance, 0); x < width; x++)
            {
                if (x + distance >= effect.GetDpiX())
                {
                    // The table don't contain the column. Break
                    break;
                }

                // Each noise byte gives an x offset from its high nibble and a y offset from its
                // low nibble, each from -8 to 7. The target is then averaged with the source
                // position, halving the jitter: byte 0x3C at (10,10) gives (5,14) and then (7,12).
                byte c = layerResources.GetNoiseBytes()[offset2];
                dx = x + (c >> 4) - 8;
                dy = y + (c & 0xf) - 8;
                dx = dx + x >> 1;
                dy = dy + y >> 1;
                // Both branches advance g and offset2 together, so the source pixel and the noise
                // byte stay aligned.
                if (dx >= 0 && dx < width && dy >= 0 && dy < height)
                {
                    alpha = image.GetPixels()[g] >> 24;
                    tempOffset = (dy * width) + dx;
                    result = temp.GetPixels()[tempOffset] >> 24;
                    // Source alpha is added to the target's alpha, and the target takes the
                    // source's RGB. Past 255 the target saturates and the excess goes to the right
                    // neighbour, overwriting it: 200 plus 100 gives 255 there and 45 next door.
                    if ((result + alpha) <= 0xff)
                    {
                        result += alpha;
                        temp.GetPixels()[tempOffset] = image.GetPixels()[g] & 0x00ffffff | (((uint)result) << 24);
                    }
                    else
                    {
                        temp.GetPixels()[tempOffset] = image.GetPixels()[g] & 0x00ffffff | 0xff000000;
                        if (dx + 1 < width)
                        {
                            uint result2 = (result + alpha - 0xff);
                            temp.GetPixels()[tempOffset + 1] = image.GetPixels()[g] & 0x00ffffff | (((uint)result2) << 24);
                        }
                    }

                    g++;
                    offset2++;
                }
                else
                {
                    g++;
                    offset2++;
                }
            }
        }

        // angle is a percentage scaled to 0-256. 100 becomes 256, and the scattered buffer then
        // replaces the image outright, RGB included.
        angle = angle * 256 / 100;
        if (angle == 256)
        {
            image = temp;
            return;
        }

        offset = 0;
        g = 0;
        y = width * height;
        for (; y > 0; y--)
        {
            alpha = temp.GetPixels()[offset] >> 24;
            result = image.GetPixels()[g] >> 24;
            // Otherwise alpha moves toward the scattered alpha by angle/256: at 50 (128), old 200
            // and new 100 give 150. A uint wrap on a negative difference only affects bits that
            // the shift into the top byte drops.
            result = (uint)(((result << 8) + ((alpha - result) * angle)) >> 8);
            image.GetPixels()[g] = (image.GetPixels()[g] & 0x00ffffff) | (((uint)result) << 24);
            offset++;
            g++;
        }
    }

    /// <summary>
    /// Applies the blur.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="sigma">The sigma.</param>
    public static void ApplyGaussianBlur(ref PixelBuffer image, double sigma)
    {
        int width;
        int height;
        int tempWidth = 1;
        int scaling = 0;
        // A sigma of zero or less, or an empty image, leaves the buffer unchanged.
        if (sigma <= 0)
        {
            return;
        }

        width = image.GetWidth();
        height = image.GetHeight();
        if ((width < 1) || (height < 1))
        {
            return;
        }

        int[] runs = new int[Math.Max(width, height) * 2];
        uint[] temp = new uint[Math.Max(width, height)];
        // sigma is scaled by 1.4 and then converted so that BuildKernel's radius comes out as
        // ceil(1.4*sigma). For sigma 1 the kernel is {0, 15, 255, 15, 0} with radius 2.
        sigma = Math.Abs(sigma) * 1.4;

        int center;
        int rounding;
        int runCount;
        int sum;
        int offset;
        int pos;
        int start;
        int end;
        int first;
        int last;
        int runIndex;
        int runLength;
        int[] kernel = BuildKernel(
            Math.Sqrt(-(sigma * sigma) / (2.0 * Math.Log(1 / 255.0))), out scaling);
        // lengths holds prefix sums of the kernel, so lengths[center+b] - lengths[center+a] gives
        // the total weight of window offsets a to b-1 in one subtraction. For the kernel above,
        // lengths is {0, 0, 15, 270, 285}.
        int[] lengths = new int[(2 * scaling) + 1];
        lengths[0] = 0;
        int bKernel = scaling;
        for (int ux = 1; ux <= (2 * scaling); ux++)
        {
            lengths[ux] = kernel[bKernel + ux - scaling - 1] + lengths[ux - 1];
        }

        center = scaling;

        // tempWidth is the total weight used as divisor, and rounding is half of it for
        // round-to-nearest: 285 and 142 in the example.
        tempWidth = lengths[center + scaling] - lengths[center - scaling];
        rounding = tempWidth / 2;

        // 
        // Blur the alpha channel down each column.
        // 
        for (int i = 0; i < width; i++)
        {
            int src = width + i;
            for (int j = 0; j < height - 1; j++)
            {
                temp[j] = image.GetPixels()[src] >> 24;
                src += width;
            }

            temp[height - 1] = 0;
            first = (int)temp[0];
            last = (int)temp[height - 1];
            // Run-length coding the line lets the window sum multiply a whole run's value by its
            // weight span instead of visiting every pixel.
            EncodeRuns(temp, ref runs, height, out runCount);

            offset = i;
            for (int j = 0; j < height; j++)
            {
                // Window offsets are clipped to the line. The part of the window before the line's
                // start is weighted with the first value, and the part past its end with the last
                // value.
                start = j < scaling ? -j : -scaling;
                end = height <= j + scaling ? height - j - 1 : scaling;
                sum = 0;
                pos = start;
                runIndex = (j + pos) * 2;
                if (start != -scaling)
                {
                    sum += first * (lengths[center + start] - lengths[center - scaling]);
                }

                while (pos < end)
                {
                    runLength = runs[runIndex];
                    pos += runLength;

                    if (pos > end)
                    {
                        pos = end;
                    }

                    sum += runs[runIndex + 1] * (lengths[center + pos] - lengths[center + start]);
                    // runs holds one pair per position, so stepping runLength pairs lands on the
                    // first position of the next run.
                    runIndex += runLength * 2;
                    start = pos;
                }

                if (end != scaling)
                {
                    sum += last * (lengths[center + scaling] - lengths[center + end]);
                }

                // Only the alpha byte is replaced; RGB stays.
                image.GetPixels()[offset] = (image.GetPixels()[offset] & 0x00ffffff) | (uint)(((sum + rounding) / tempWidth) << 24);
                offset += width;
            }
        }

        // 
        // Blur the alpha channel along each row.
        // 
        for (int j = 0; j < height; j++)
        {
            // This pass works on the column-blurred alpha, so the two passes together give a
            // two-dimensional blur.
            int src = (j * width) + 1;
            for (int i = 0; i < width - 1; i++)
            {
                temp[i] = image.GetPixels()[src++] >> 24;
            }

            temp[width - 1] = 0;
            first = (int)temp[0];
            last = (int)temp[width - 1];
            EncodeRuns(temp, ref runs, width, out runCount);

            offset = j * width;
            for (int i = 0; i < width; i++)
            {
                start = i < scaling ? -i : -scaling;
                end = width <= i + scaling ? width - i - 1 : scaling;
                sum = 0;
                pos = start;
                runIndex = (i + pos) * 2;
                if (start != -scaling)
                {
                    sum += first * (lengths[center + start] - lengths[center - scaling]);
                }

                while (pos < end)
                {
                    runLength = runs[runIndex];
                    pos += runLength;

                    if (pos > end)
                    {
                        pos = end;
                    }

                    sum += runs[runIndex + 1] * (lengths[center + pos] - lengths[center + start]);
                    runIndex += runLength * 2;
                    start = pos;
                }

                if (end != scaling)
                {
                    sum += last * (lengths[center + scaling] - lengths[center + end]);
                }

                image.GetPixels()[offset] = (image.GetPixels()[offset] & 0x00ffffff) | (uint)(((sum + rounding) / tempWidth) << 24);
                offset++;
            }
        }
    }

    internal static PsdResourceBlock CreateGradientPaint(string psdValue)
    {
        // Builds a gradient descriptor from a named record and a list of two stops, wrapped in a
        // block keyed by psdValue. The stops sit at scale 0 and 255, with location and midpoint
        // equal in each. Both stops use the same key, class and id strings.
        ContainerSegment[] items = new ContainerSegment[2];
        NamedRecord name = new NamedRecord(new CadName(ResourceStrings2.GetString(-923670799)));
        name.SetLabel(ResourceStrings2.GetString(-923795423));
        items[0] = name;

        EntityGroup3 stops = new EntityGroup3(new CadName(ResourceStrings2.GetString(-923666769)));
        ContainerSegment[] stopItems = new ContainerSegment[2];

        ScaleRecord firstLocation = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923675002)));
        firstLocation.SetScale(0.0);
        ScaleRecord firstMidpoint = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923792783)));
        firstMidpoint.SetScale(0.0);
        stopItems[0] = new PsdResourceBlock(
            new CadName(ResourceStrings2.GetString(-923793114)),
            new CadName(ResourceStrings2.GetString(-923792099)),
            ResourceStrings2.GetString(-923292694),
            new ContainerSegment[] { firstLocation, firstMidpoint });

        ScaleRecord lastLocation = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923675002)));
        lastLocation.SetScale(255.0);
        ScaleRecord lastMidpoint = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923792783)));
        lastMidpoint.SetScale(255.0);
        stopItems[1] = new PsdResourceBlock(
            new CadName(ResourceStrings2.GetString(-923793114)),
            new CadName(ResourceStrings2.GetString(-923792099)),
            ResourceStrings2.GetString(-923292694),
            new ContainerSegment[] { lastLocation, lastMidpoint });

        stops.SetChildren(stopItems);
        items[1] = stops;

        PsdResourceBlock mode = new PsdResourceBlock(
            new CadName(psdValue),
            new CadName(ResourceStrings2.GetString(-923795405)),
            ResourceStrings2.GetString(-923292694),
            items);

        return mode;
    }

    private static int[] BuildKernel(double sigma, out int radius)
    {
        int i;
        int size;
        int[] kernel;
        int center;
        double sigmaSqr2 = 2.0 * sigma * sigma;

        // Size is twice the distance at which the Gaussian falls to 1/255 of its peak, rounded up
        // and made odd so there is a single center. The weights are 255*exp(-i²/2σ²), mirrored
        // around that center.
        size = (int)(Math.Ceiling(Math.Sqrt(-sigmaSqr2 * Math.Log(1 / 255.0))) * 2);
        if (size % 2 == 0)
        {
            size++;
        }

        kernel = new int[size];

        // Radius is half the odd size rounded down, so the kernel spans center-radius to
        // center+radius.
        radius = (int)Math.Floor((float)size / 2);
        center = radius;
        kernel[center] = 255;

        for (i = 1; i <= radius; i++)
        {
            int gauss = (int)(Math.Exp(-(i * i) / sigmaSqr2) * 255);
            kernel[center - i] = gauss;
            kernel[center + i] = gauss;
        }

        return kernel;
    }

    private static void EncodeRuns(uint[] aSrc, ref int[] aDest, int length, out int l)
    {
        int y;
        int x = 0;
        // Writes one pair of (remaining run length, value) per position, 2*length ints in all, and
        // sets l to the number written. For example, [4,4,4] yields (3,4),(2,4),(1,4), and a
        // single element yields (1,value).
        uint n = aSrc[x];
        int p = 0;
        l = 0;
        for (int idx = 1; idx < length; idx++)
        {
            if (aSrc[x] != n)
            {
                y = p;
                while (y < idx)
                {
                    aDest[l++] = idx - y;
                    aDest[l++] = (int)n;
                    y++;
                }

                p = idx;
                n = aSrc[x];
            }

            x++;
        }

        y = p;
        while (y < length)
        {
            aDest[l++] = (length - y);
            aDest[l++] = (int)n;
            y++;
        }
    }
}
