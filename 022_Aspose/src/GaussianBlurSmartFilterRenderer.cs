/*
 * Applies a Gaussian-blur smart filter. Render pads the input with a transparent margin derived
 * from the radius, then calls ApplyBlur. ApplyBlur premultiplies the color by alpha and runs a
 * separable pass through a lookup table, first along rows and then along columns, before undoing
 * the premultiply. Render then trims the result to its measured pixel bounds and re-centers that
 * area on the input's position. ApplyBlur is static and works only on its arguments and local
 * arrays.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers.SmartFilters;

/// <summary>
/// Blur smart filter
/// </summary>
internal sealed class GaussianBlurSmartFilterRenderer : SmartFilterRenderer<GaussianBlurSmartFilter>
{
    public GaussianBlurSmartFilterRenderer(GaussianBlurSmartFilter filter) : base(filter)
    {
    }

    /// <summary>
    /// Applies the blur.
    /// </summary>
    /// <param name="pd">The pixels to apply the filter to.</param>
    /// <returns>The result of applying the filter.</returns>
    public override PixelsData Render(PixelsData pd)
    {
        PixelsData result;

        GaussianBlurSmartFilter options = GetFilter();

        //calculating optimal radius
        int optBoxRadius = (int)Math.Round(options.Radius * Math.PI);
        //correcting image size
        Rectangle newBounds = new Rectangle(0, 0, pd.Bounds.Width + optBoxRadius * 2,
            pd.Bounds.Height + optBoxRadius * 2);
        //inserting bitmap in new bounds
        result = new PixelsData(new int[newBounds.Width * newBounds.Height], newBounds);
        // Example: radius 2 gives round(2π) = 6, so a 100×50 input is copied to (6,6) inside a
        // 112×62 transparent canvas. That margin lets the blur spread past the original edges.
        ImageBlender.CopyIntersectingPixels(result.Pixels, newBounds, pd.Pixels,
            new Rectangle(new Point(optBoxRadius, optBoxRadius), pd.Bounds.Size));
        //creating convolution matrix
        ScaledLookupTable convMatrix = ScaledLookupTable.Create(optBoxRadius);
        //applying blur
        result = ApplyBlur(result, convMatrix);
        //correcting bounds
        Rectangle usefulBounds = LayerTransform.MeasurePixelBounds(result, 0);
        // The measured bounds are reduced by one pixel in width and height before they are used.
        usefulBounds = new Rectangle(usefulBounds.X, usefulBounds.Y, usefulBounds.Width - 1,
            usefulBounds.Height - 1);

        //calculating origin point
        Point originPoint = new Point(pd.Bounds.X - (int)Math.Round((usefulBounds.Width - pd.Bounds.Width) / 2d),
            pd.Bounds.Y - (int)Math.Round((usefulBounds.Height - pd.Bounds.Height) / 2d));

        // The origin centers the trimmed area on the input. For example, an input at X = 10 that
        // is 100 wide, with a trimmed width of 110, gives X = 10 - round(5) = 5.
        Rectangle usefulBounds2 = new Rectangle(originPoint, usefulBounds.Size);
        int[] pixels = new int[usefulBounds2.Width * usefulBounds2.Height];
        // Copies only the trimmed window out of the padded result, measured in the padded canvas's
        // coordinates.
        ImageBlender.CopyIntersectingPixels(pixels,
            new Rectangle(usefulBounds.X, usefulBounds.Y, usefulBounds2.Width, usefulBounds2.Height),
            result.Pixels, new Rectangle(0, 0, result.Bounds.Width, result.Bounds.Height));
        // The pixels come from the trimmed window, but the bounds are placed at the re-centered
        // origin.
        return new PixelsData(pixels, usefulBounds2);
    }

    private static PixelsData ApplyBlur(PixelsData original, ScaledLookupTable convolutionMatrix)
    {
        int wMax, wMin, wSum, hMax, hSum, yi, k, index;
        PixelsData result = original;
        Rectangle bounds = original.Bounds;
        Size size = bounds.Size;
        int[] pixels = original.Pixels;
        int[] array = new int[pixels.Length];

        // Holds one entry per pixel. bA, bR, bG and bB take the premultiplied input, and T_, aiOk,
        // ds and ge take the row-pass results for alpha, red, green and blue.
        int numAlpha = pixels.Length;
        int[] bA = new int[numAlpha];
        int[] bR = new int[numAlpha];
        int[] bG = new int[numAlpha];
        int[] bB = new int[numAlpha];
        int[] T_ = new int[numAlpha];
        int[] aiOk = new int[numAlpha];
        int[] ds = new int[numAlpha];
        int[] ge = new int[numAlpha];

        int num = 0;

        for (k = 0; k < size.Height; k++)
        {
            for (int l = 0; l < size.Width; l++)
            {
                int v = pixels[num];
                int i = (v >> 24) & 0xFF;
                // Fully transparent pixels leave all four planes at zero. They still count in the
                // divisor, which is how alpha fades out at the edges.
                if (i > 0)
                {
                    //not a transparent pixel
                    int j = (v >> 16) & 0xFF;
                    int m = (v >> 8) & 0xFF;
                    int n = (v) & 0xFF;
                    bA[num] += i;
                    // Premultiplies with integer math. For example, alpha 128 and red 200 give
                    // 200*128/255 = 100.
                    bR[num] += j * i / 255;
                    bG[num] += m * i / 255;
                    bB[num] += n * i / 255;
                }

                num++;
            }
        }

        yi = 0;
        // wMax is the number of taps and wMin is the divisor that normalizes their sum. Table[tap,
        // value] returns a pre-weighted sample, so no per-sample multiply is needed.
        wMax = convolutionMatrix.Table.GetLength(0);
        wMin = convolutionMatrix.Total;

        num = 0;

        for (k = 0; k < size.Height; k++)
        {
            for (int l = 0; l < size.Width; l++)
            {
                int i = 0;
                int j = 0;
                int m = 0;
                int n = 0;
                // yi is the flat index of the current row's start, and wSum starts at the leftmost
                // tap.
                wSum = num - convolutionMatrix.Radius;

                for (int x = 0; x < wMax; x++)
                {
                    // Taps outside the row repeat its edge pixel. For example, with a width of 10,
                    // a row starting at 20 and radius 3, pixel 21 begins at 18, so taps 18 and 19
                    // read index 20.
                    if (wSum < yi)
                    {
                        i += convolutionMatrix.Table[x, bA[yi]];
                        j += convolutionMatrix.Table[x, bR[yi]];
                        m += convolutionMatrix.Table[x, bG[yi]];
                        n += convolutionMatrix.Table[x, bB[yi]];
                    }
                    else if (wSum > yi + size.Width - 1)
                    {
                        index = yi + size.Width - 1;

                        i += convolutionMatrix.Table[x, bA[index]];
                        j += convolutionMatrix.Table[x, bR[index]];
                        m += convolutionMatrix.Table[x, bG[index]];
                        n += convolutionMatrix.Table[x, bB[index]];
                    }
                    else
                    {
                        i += convolutionMatrix.Table[x, bA[wSum]];
                        j += convolutionMatrix.Table[x, bR[wSum]];
                        m += convolutionMatrix.Table[x, bG[wSum]];
                        n += convolutionMatrix.Table[x, bB[wSum]];
                    }

                    wSum++;
                }

                // Integer division by the table total normalizes the row pass.
                int r = (i) / wMin;
                int o = (j) / wMin;
                int p = (m) / wMin;
                int q = (n) / wMin;

                T_[num] = r;
                aiOk[num] = o;
                ds[num] = p;
                ge[num] = q;

                num++;
            }

            yi += size.Width;
        }

        for (int y = 0; y < size.Height; y++)
        {
            // hMax is the top tap row, and it is negative near the top edge. yi is that row's flat
            // start, which can also be negative.
            hMax = y - convolutionMatrix.Radius;
            yi = hMax * size.Width;
            for (int x = 0; x < size.Width; x++)
            {
                int i = 0;
                int j = 0;
                int m = 0;
                int n = 0;

                wSum = yi + x;
                hSum = hMax;
                for (int w = 0; w < wMax; w++)
                {
                    // Rows above the image reuse column x of row 0. Rows below reuse the last row:
                    // with width 10, height 5 and x 3, the index is 50 - 7 = 43, which is row 4,
                    // column 3.
                    if (hSum < 0)
                    {
                        i += convolutionMatrix.Table[w, T_[x]];
                        j += convolutionMatrix.Table[w, aiOk[x]];
                        m += convolutionMatrix.Table[w, ds[x]];
                        n += convolutionMatrix.Table[w, ge[x]];
                    }
                    else if (hSum > size.Height - 1)
                    {
                        index = numAlpha - (size.Width - x);

                        i += convolutionMatrix.Table[w, T_[index]];
                        j += convolutionMatrix.Table[w, aiOk[index]];
                        m += convolutionMatrix.Table[w, ds[index]];
                        n += convolutionMatrix.Table[w, ge[index]];
                    }
                    else
                    {
                        i += convolutionMatrix.Table[w, T_[wSum]];
                        j += convolutionMatrix.Table[w, aiOk[wSum]];
                        m += convolutionMatrix.Table[w, ds[wSum]];
                        n += convolutionMatrix.Table[w, ge[wSum]];
                    }

                    wSum += size.Width;
                    hSum++;
                }

                // Dividing by alpha/255 undoes the premultiply. For example, alpha 128 and a
                // premultiplied red of 100 give 100 / 0.502 ≈ 199.
                double f1 = (i) / wMin;
                double f2 = f1 / 255;
                double r = (j) / wMin / f2;
                double o = (m) / wMin / f2;
                double p = (n) / wMin / f2;
                // Rounding in the earlier integer steps can push un-premultiplied values past 255,
                // so they are clamped.
                r = r > 255 ? 255 : (r < 0 ? 0 : r);
                o = o > 255 ? 255 : (o < 0 ? 0 : o);
                p = p > 255 ? 255 : (p < 0 ? 0 : p);

                num = y * size.Width + x;

                // The byte casts truncate fractions when packing ARGB.
                array[num] = ((byte)f1 << 24) | ((byte)r << 16) | ((byte)o << 8) | ((byte)p);
            }
        }

        // The result keeps the padded bounds; Render does the trimming.
        result = new PixelsData(array, original.Bounds);
        return result;
    }
}
