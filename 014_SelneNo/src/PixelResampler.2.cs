/*
 * Resamples ARGB pixels with bilinear interpolation. RowWorker fills one output row at a time,
 * reading source pixels through a pointer and its settings from a ResampleContext. For each output
 * pixel it maps back to source coordinates and blends the four surrounding pixels channel by
 * channel. When some but not all of those pixels are fully transparent, it first swaps them for
 * the average colour of the rest, using the owner's TryGetEquivalentColor.
 */
using SelneNo;

internal sealed class PixelResampler : ResizingPixelLoader
{
    public PixelResampler(int w, int h, int stride, int bufferSize, IPartialArgb32PixelLoader argb32PixelLoader, MemoryTracker progressEventHandler)
        : base(w, h, stride, bufferSize, argb32PixelLoader, progressEventHandler)
    {
    }

    private static double Interpolate(int c11, int c12, int c21, int c22, double fracW, double fracH,
        int shift)
    {
        // Each shift picks one 8-bit channel (24 for alpha, 16 red, 8 green, 0 blue), and the byte
        // cast drops the higher bits.
        byte v11 = (byte) (c11 >> shift);
        byte v12 = (byte) (c12 >> shift);
        byte v21 = (byte) (c21 >> shift);
        byte v22 = (byte) (c22 >> shift);

        // Blends each column vertically by fracH, then blends the two columns by fracW; with both
        // fractions at 0 the result is v11.
        return (1 - fracW) * (v11 * (1 - fracH) + v21 * fracH) + fracW * (v12 * (1 - fracH) + v22 * fracH);
    }

    private bool TryGetEquivalentColor(int[] sampledColors, out int equivalentColor)
    {
        equivalentColor = -1;
        int count = sampledColors.Length;
        var alphas = new byte[count];

        int totalTransparentPixels = 0;

        byte totalFinalR = 0;
        byte totalFinalG = 0;
        byte totalFinalB = 0;
        byte totalFinalA = 0;

        for (int i = 0; i < count; i++)
        {
            alphas[i] = (byte) (sampledColors[i] >> 24);

            if (alphas[i] == 0)
                totalTransparentPixels++;
        }

        // With no transparent sample, or with all of them transparent, there is nothing to
        // substitute, and false leaves the colours as they are.
        if (totalTransparentPixels <= 0 || totalTransparentPixels >= count)
            return false;

        int totalA = 0;
        int totalR = 0;
        int totalG = 0;
        int totalB = 0;
        for (int i = 0; i < count; i++)
        {
            if (alphas[i] > 0)
            {
                var r = (sampledColors[i] >> 16) & 0xFF;
                var g = (sampledColors[i] >> 8) & 0xFF;
                var b = sampledColors[i] & 0xFF;

                totalA += alphas[i];
                totalR += r;
                totalG += g;
                totalB += b;
            }
        }

        var totalOpaque = count - totalTransparentPixels;
        // Adding the opaque mean once for each transparent pixel and then dividing by the full
        // count yields the opaque mean: red values 30, 60 and 90 with one transparent pixel give
        // 180 + 60 = 240, and 240 / 4 = 60.
        totalA += ((totalA / totalOpaque) * totalTransparentPixels);
        totalR += ((totalR / totalOpaque) * totalTransparentPixels);
        totalG += ((totalG / totalOpaque) * totalTransparentPixels);
        totalB += ((totalB / totalOpaque) * totalTransparentPixels);

        totalFinalR = (byte)(totalR / count);
        totalFinalG = (byte)(totalG / count);
        totalFinalB = (byte)(totalB / count);
        totalFinalA = (byte)(totalA / count);

        // The packed colour also carries the opaque pixels' average alpha, so substituted pixels
        // do not pull the blended alpha towards zero.
        equivalentColor = (totalFinalA << 24) | (totalFinalR << 16) | (totalFinalG << 8) | totalFinalB;

        return true;
    }

    private sealed class RowWorker
    {
        public unsafe int* SourcePixels;
        public PixelResampler.ResampleContext Context;

        internal unsafe void ProcessRow(int i)
        {
            int tlocation;
            int ybase = i * Context.OutputStride;

            for (int x = 0; x < Context.Width; x++)
            {
                // Samples at pixel centres: with ScaleX 0.5, x 3 and zero origin, shift and
                // centre, xcoord is 1.75, so x1 is 1 and fracW is 0.75.
                var xcoord = Context.ScaleX * (x + Context.OriginX + Context.ShiftX + 0.5) - Context.CenterX;
                var ycoord = Context.ScaleY * (i + Context.OriginY + Context.ShiftY + 0.5) - Context.CenterY;

                var x1 = (int) xcoord;
                var y1 = (int) ycoord;

                double fracW = xcoord - x1;
                double fracH = ycoord - y1;

                tlocation = y1*Context.SourceStride + x1;

                // When the pixel below and to the right would fall at or past the end of Source,
                // the nearest pixel is copied without blending, clamped to the last pixel.
                if (tlocation + Context.SourceStride + 1 >= Context.Source.Length)
                {
                    if (tlocation >= Context.Source.Length)
                        tlocation = Context.Source.Length - 1;

                    Context.Destination.cwij()[x + ybase] = SourcePixels[tlocation];
                }
                else
                {
                    // In the last column the right neighbour is the pixel itself, so the read does
                    // not wrap into the next row.
                    var rightOffset = x1 + 1 < Context.SourceStride ? 1 : 0;
                    var c11 = SourcePixels[tlocation];
                    var c12 = SourcePixels[tlocation + rightOffset];
                    tlocation += Context.SourceStride;
                    var c21 = SourcePixels[tlocation];
                    var c22 = SourcePixels[tlocation + rightOffset];

                    int equivalentColor;
                    if (Context.Owner.TryGetEquivalentColor(new[] {c11, c12, c21, c22}, out equivalentColor))
                    {
                        var a11 = (byte) (c11 >> 24);
                        var a12 = (byte) (c12 >> 24);
                        var a21 = (byte) (c21 >> 24);
                        var a22 = (byte) (c22 >> 24);

                        // Only fully transparent corners are replaced; partly transparent corners
                        // keep their own colour.
                        if (a11 == 0)
                            c11 = equivalentColor;
                        if (a12 == 0)
                            c12 = equivalentColor;
                        if (a21 == 0)
                            c21 = equivalentColor;
                        if (a22 == 0)
                            c22 = equivalentColor;
                    }

                    double ra = PixelResampler.Interpolate(c11, c12, c21, c22, fracW, fracH, 24);
                    double rr = PixelResampler.Interpolate(c11, c12, c21, c22, fracW, fracH, 16);
                    double rg = PixelResampler.Interpolate(c11, c12, c21, c22, fracW, fracH, 8);
                    double rb = PixelResampler.Interpolate(c11, c12, c21, c22, fracW, fracH, 0);

                    // Interpolated channels are truncated toward zero before being packed back
                    // into one int.
                    Context.Destination.cwij()[x + ybase] = ((int) ra << 24) | ((int) rr << 16) | ((int) rg << 8) | (int) rb;
                }
            }
        }
    }

    private sealed class ResampleContext
    {
        /// <summary>
        /// ProcessRow uses Source only for its length in bounds tests; it reads the pixels
        /// themselves through RowWorker.SourcePixels.
        /// </summary>
        public int[] Source;
        public double ScaleX;

        public double ScaleY;

        public int SourceStride;
        public int OutputStride;

        public int OriginX;
        public int ShiftX;
        public int CenterX;

        public int OriginY;
        public int ShiftY;
        public int CenterY;

        public Matrix2<int> Destination;
        public int Width;
        public PixelResampler Owner;
    }
}
