/// <summary>
/// Resamples packed 64-bit pixels by bilinear interpolation, with alpha in the top 16 bits and then
/// red, green and blue, and hands the result to the next row writer. WriteRow maps each target
/// pixel centre back into the source and blends its four neighbours per channel with Interpolate.
/// Before blending, TryGetOpaqueAverage may replace transparent neighbours. The target is walked
/// block by block, and each block's rows are filled in parallel into one output buffer that is
/// allocated once and reused. Each block is passed on before the next one overwrites it.
/// </summary>
internal sealed class BilinearResampler : ResamplerBase, IRowWriter, IIndexWriter {
    public BilinearResampler(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IRowWriter nextWriter, CachedObject cache) : base(sourceWidth, sourceHeight, targetWidth, targetHeight, nextWriter, cache) {
    }
    /// <summary>
    /// Only packed pixel rows are resampled; index input always throws.
    /// </summary>
    public override void WriteIndices(BlockRegion region, int[] indices, ColorBuffer origin, ColorBuffer extent) {
        throw new System.NotSupportedException();
    }
    public void WriteRow(BlockRegion region, long[] pixels, ColorBuffer origin, ColorBuffer extent) {
        long[] sourcePixels = this.d(region, pixels, origin, extent);
        BlockRegion target = this.d(region);
        ImageBuffer<long> outputBuffer = ComputeEngine.v(AllocationMode.Standard).tdiFc<long>(target.c(), target.t());
        // Multiplying a target coordinate by these ratios gives the matching source coordinate.
        double scaleX = (double)ksr() / (double)ksu();
        double scaleY = (double)kst() / (double)ksv();
        IRowWriter nextWriter = (IRowWriter)(object)ksq();
        int total = target.c() * target.t();
        int stepWidth = outputBuffer.d();
        int stepHeight = outputBuffer.v();
        int baseX = target.n();
        int baseY = target.B();
        int offsetX = 0;
        int offsetY = 0;
        int written = 0;
        int rowStride = outputBuffer.d();
        int stride = region.c();
        int originX = region.n();
        int originY = region.B();
        // Each pass fills one block of at most stepWidth by stepHeight pixels, and the loop ends
        // once the pixel count written reaches total.
        while (written < total) {
            // A block that would run past target.b() is narrowed: starting at 90 with stepWidth 16
            // and bound 100 gives right 106, so stepWidth drops to 10; heights are clipped the
            // same way against target.m().
            int right = baseX + offsetX + stepWidth;
            if (right > target.b()) {
                stepWidth -= right - target.b();
            }
            int bottom = baseY + offsetY + stepHeight;
            if (bottom > target.m()) {
                stepHeight -= bottom - target.m();
            }
            // Rows run in parallel, and each iteration writes only its own row of outputBuffer, so
            // no cell is written twice.
            System.Threading.Tasks.Parallel.For(0, stepHeight, row => {
                for (int column = 0; column < stepWidth; column++) {
                    // Adding 0.5 samples at the pixel centre; with scaleX 2 and column, baseX,
                    // offsetX and originX all 0, sourceX is 1.0, so pixelX is 1 and fractionX is
                    // 0.
                    double sourceX = scaleX * (column + baseX + offsetX + 0.5) - originX;
                    double sourceY = scaleY * (row + baseY + offsetY + 0.5) - originY;
                    int pixelX = (int)sourceX;
                    int pixelY = (int)sourceY;
                    double fractionX = sourceX - pixelX;
                    double fractionY = sourceY - pixelY;
                    int index = pixelY * stride + pixelX;
                    // Without a full row below there is nothing to blend, so the nearest sample is
                    // copied, and an index past the end is clamped to the last element.
                    if (index + stride + 1 >= sourcePixels.Length) {
                        if (index >= sourcePixels.Length) {
                            index = sourcePixels.Length - 1;
                        }
                        outputBuffer.c()[column + row * rowStride] = sourcePixels[index];
                        continue;
                    }
                    // In the last source column the right neighbour reuses the left one.
                    int rightOffset = pixelX + 1 < stride ? 1 : 0;
                    long topLeft = sourcePixels[index];
                    long topRight = sourcePixels[index + rightOffset];
                    index += stride;
                    long bottomLeft = sourcePixels[index];
                    long bottomRight = sourcePixels[index + rightOffset];
                    long average;
                    // When only some of the four samples have zero alpha, those samples take the
                    // opaque average so their stored colour doesn't pull the blend.
                    if (TryGetOpaqueAverage(new long[]{topLeft, topRight, bottomLeft, bottomRight}, out average)) {
                        ushort topLeftAlpha = (ushort)(topLeft >> 48);
                        ushort topRightAlpha = (ushort)(topRight >> 48);
                        ushort bottomLeftAlpha = (ushort)(bottomLeft >> 48);
                        ushort bottomRightAlpha = (ushort)(bottomRight >> 48);
                        if (topLeftAlpha == 0) {
                            topLeft = average;
                        }
                        if (topRightAlpha == 0) {
                            topRight = average;
                        }
                        if (bottomLeftAlpha == 0) {
                            bottomLeft = average;
                        }
                        if (bottomRightAlpha == 0) {
                            bottomRight = average;
                        }
                    }
                    // Each channel is blended on its own, and the casts when packing drop any
                    // fraction.
                    double alpha = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 48);
                    double red = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 32);
                    double green = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 16);
                    double blue = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fractionX, fractionY, 0);
                    outputBuffer.c()[column + row * rowStride] = (long)alpha << 48 | (long)red << 32 | (long)green << 16 | (long)blue;
                }
            });
            BlockRegion block = new BlockRegion(baseX + offsetX, baseY + offsetY, stepWidth, stepHeight);
            nextWriter.WriteRow(block, outputBuffer.c(), block.GetLocation(), new ColorBuffer(block.b(), block.m()));
            written += stepWidth * stepHeight;
            // Blocks taller than one row move down; single-row blocks move right and wrap to the
            // next row once offsetX reaches target.c(), restoring stepWidth.
            if (stepHeight > 1) {
                offsetY += stepHeight;
            } else {
                offsetX += stepWidth;
                if (offsetX >= target.c()) {
                    offsetX = 0;
                    offsetY++;
                    stepWidth = outputBuffer.d();
                }
            }
        }
        kss().jlv();
    }
    /// <summary>
    /// Weights the four 16-bit values found at shift by the fractions; with fractionX 0.25 and
    /// fractionY 0.5, and values 0, 100, 200, 300 for top left, top right, bottom left and bottom
    /// right, it returns 0.75 × 100 + 0.25 × 200 = 125.
    /// </summary>
    private static double Interpolate(long topLeft, long topRight, long bottomLeft, long bottomRight, double fractionX, double fractionY, int shift) {
        ushort topLeftValue = (ushort)(topLeft >> shift);
        ushort topRightValue = (ushort)(topRight >> shift);
        ushort bottomLeftValue = (ushort)(bottomLeft >> shift);
        ushort bottomRightValue = (ushort)(bottomRight >> shift);
        return (1d - fractionX) * (topLeftValue * (1d - fractionY) + bottomLeftValue * fractionY) + fractionX * (topRightValue * (1d - fractionY) + bottomRightValue * fractionY);
    }
    /// <summary>
    /// Returns false and leaves average at -1 unless the pixels mix zero and non-zero alpha; in
    /// that case average packs the per-channel mean of the non-zero-alpha pixels.
    /// </summary>
    private bool TryGetOpaqueAverage(long[] pixels, out long average) {
        bool found = false;
        average = -1L;
        int count = pixels.Length;
        ushort[] alphas = new ushort[count];
        int transparentCount = 0;
        for (int i = 0; i < count; i++) {
            alphas[i] = (ushort)(pixels[i] >> 48);
            if (alphas[i] == 0) {
                transparentCount++;
            }
        }
        if (transparentCount > 0 && transparentCount < count) {
            found = true;
            long alphaSum = 0L;
            long redSum = 0L;
            long greenSum = 0L;
            long blueSum = 0L;
            for (int i = 0; i < count; i++) {
                if (alphas[i] > 0) {
                    long red = pixels[i] >> 32 & 65535L;
                    long green = pixels[i] >> 16 & 65535L;
                    long blue = pixels[i] & 65535L;
                    alphaSum += alphas[i];
                    redSum += red;
                    greenSum += green;
                    blueSum += blue;
                }
            }
            int opaqueCount = count - transparentCount;
            // Each sum is extended as if every transparent pixel held the opaque mean, so dividing
            // by count yields that mean: alphas 0, 65535, 65535, 0 with reds 0, 100, 200, 0 give
            // redSum 300 + 150 × 2 = 600 and red 150.
            alphaSum += alphaSum / opaqueCount * transparentCount;
            redSum += redSum / opaqueCount * transparentCount;
            greenSum += greenSum / opaqueCount * transparentCount;
            blueSum += blueSum / opaqueCount * transparentCount;
            ushort averageRed = (ushort)(redSum / count);
            ushort averageGreen = (ushort)(greenSum / count);
            ushort averageBlue = (ushort)(blueSum / count);
            ushort averageAlpha = (ushort)(alphaSum / count);
            average = (long)averageAlpha << 48 | (long)averageRed << 32 | (long)averageGreen << 16 | averageBlue;
        }
        return found;
    }
}
