/// <summary>
/// Represents a bilinear resampler that fills fully transparent samples with the average of the opaque ones.
/// </summary>
internal sealed class AlphaAwareResampler : ProfiledTransform
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AlphaAwareResampler"/> class.
    /// </summary>
    /// <param name="sourceWidth">Source width.</param>
    /// <param name="sourceHeight">Source height.</param>
    /// <param name="targetWidth">Target width.</param>
    /// <param name="targetHeight">Target height.</param>
    /// <param name="nextMapper">The mapper that receives the resampled chunks.</param>
    /// <param name="memoryBudget">The memory budget.</param>
    public AlphaAwareResampler(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IRegionMapper nextMapper, MemoryBudget memoryBudget)
        : base(sourceWidth, sourceHeight, targetWidth, targetHeight, nextMapper, memoryBudget)
    {
    }

    #endregion

    /// <summary>
    /// Resamples the specified source region and passes the result on.
    /// </summary>
    /// <param name="sourceRegion">The source region.</param>
    /// <param name="pixels">The source pixels.</param>
    /// <param name="start">The start point.</param>
    /// <param name="end">The end point.</param>
    public override void ResampleRegion(ImageRegion sourceRegion, int[] pixels, Extent start, Extent end)
    {
        // From here on, every read uses the array returned by the profile lookup rather than the
        // caller's array.
        pixels = this.ApplyProfileLookup(sourceRegion, pixels, start, end);

        ImageRegion targetRegion = this.MapToTargetRegion(sourceRegion);
        Grid<int> chunk = AllocationFactory.Get(AllocationMode.Standard).CreateGrid<int>(targetRegion.GetWidth(), targetRegion.GetHeight());
        // Source size divided by target size; 200 source pixels mapped to 100 target pixels gives
        // 2.0.
        double scaleX = (double)this.GetSourceWidth() / (double)this.GetTargetWidth();
        double scaleY = (double)this.GetSourceHeight() / (double)this.GetTargetHeight();
        IRegionMapper nextMapper = this.GetNextMapper();
        int total = targetRegion.GetWidth() * targetRegion.GetHeight();
        int chunkWidth = chunk.GetWidth();
        int chunkHeight = chunk.GetHeight();
        int left = targetRegion.GetLeft();
        int top = targetRegion.GetTop();
        int offsetX = 0;
        int offsetY = 0;
        int processed = 0;
        int chunkStride = chunk.GetWidth();
        int sourceStride = sourceRegion.GetWidth();
        int sourceLeft = sourceRegion.GetLeft();
        int sourceTop = sourceRegion.GetTop();

        // Walks the target region one grid-sized chunk at a time, trimming the chunk at the right
        // and bottom edges, until the processed count reaches the region's area.
        while (processed < total)
        {
            // A trimmed width stays trimmed for later chunks until the column wrap restores the
            // grid width.
            int right = left + offsetX + chunkWidth;
            if (right > targetRegion.GetRight())
            {
                chunkWidth -= right - targetRegion.GetRight();
            }

            int bottom = top + offsetY + chunkHeight;
            if (bottom > targetRegion.GetBottom())
            {
                chunkHeight -= bottom - targetRegion.GetBottom();
            }

            for (int y = 0; y < chunkHeight; y++)
            {
                for (int x = 0; x < chunkWidth; x++)
                {
                    // Maps the target pixel centre into source space relative to the source
                    // region; with scale 2, target x 10, left and offset 0, srcX is 21.
                    double srcX = scaleX * (x + left + offsetX + 0.5) - sourceLeft;
                    double srcY = scaleY * (y + top + offsetY + 0.5) - sourceTop;
                    // The integer parts pick the top-left neighbour, and fx and fy become the
                    // bilinear weights.
                    int ix = (int)srcX;
                    int iy = (int)srcY;
                    double fx = srcX - ix;
                    double fy = srcY - iy;

                    int index = iy * sourceStride + ix;
                    // When the bottom-right neighbour would lie past the array end, the nearest
                    // pixel is copied instead, clamped to the last element.
                    if (index + sourceStride + 1 >= pixels.Length)
                    {
                        if (index >= pixels.Length)
                        {
                            index = pixels.Length - 1;
                        }

                        chunk.GetData()[x + y * chunkStride] = pixels[index];
                        continue;
                    }

                    // In the last source column the right neighbour falls back to the pixel
                    // itself.
                    int rightOffset = ix + 1 < sourceStride ? 1 : 0;
                    int topLeft = pixels[index];
                    int topRight = pixels[index + rightOffset];
                    index += sourceStride;
                    int bottomLeft = pixels[index];
                    int bottomRight = pixels[index + rightOffset];

                    int averageColor;
                    // Transparent corners take the mean of the visible ones, so their hidden RGB
                    // does not pull the blend; if all four corners are transparent or all are
                    // visible, nothing is replaced.
                    if (this.TryGetAverageOpaqueColor(new int[] { topLeft, topRight, bottomLeft, bottomRight }, out averageColor))
                    {
                        if ((byte)(topLeft >> 24) == 0)
                        {
                            topLeft = averageColor;
                        }

                        if ((byte)(topRight >> 24) == 0)
                        {
                            topRight = averageColor;
                        }

                        if ((byte)(bottomLeft >> 24) == 0)
                        {
                            bottomLeft = averageColor;
                        }

                        if ((byte)(bottomRight >> 24) == 0)
                        {
                            bottomRight = averageColor;
                        }
                    }

                    // Each channel is blended separately from its byte lane, and the int casts
                    // below truncate the result.
                    double a = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fx, fy, 24);
                    double r = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fx, fy, 16);
                    double g = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fx, fy, 8);
                    double b = Interpolate(topLeft, topRight, bottomLeft, bottomRight, fx, fy, 0);
                    chunk.GetData()[x + y * chunkStride] = (int)a << 24 | (int)r << 16 | (int)g << 8 | (int)b;
                }
            }

            ImageRegion chunkRegion = new ImageRegion(left + offsetX, top + offsetY, chunkWidth, chunkHeight);
            // Each finished chunk goes to the next mapper with its location as the start and its
            // right and bottom edges as the end.
            nextMapper.MapRegion(chunkRegion, chunk.GetData(), chunkRegion.GetLocation(), new Extent(chunkRegion.GetRight(), chunkRegion.GetBottom()));
            processed += chunkWidth * chunkHeight;
            // A chunk with several rows advances downward. A single-row chunk advances right and
            // wraps to the next row, restoring the full grid width.
            if (chunkHeight > 1)
            {
                offsetY += chunkHeight;
            }
            else
            {
                offsetX += chunkWidth;
                if (offsetX >= targetRegion.GetWidth())
                {
                    offsetX = 0;
                    offsetY++;
                    chunkWidth = chunk.GetWidth();
                }
            }
        }

        this.GetMemoryBudget().CollectIfUsed();
    }

    #region Methods

    /// <summary>
    /// Blends the byte at shift from four corners; with tl 0, tr 200, bl 0, br 200 and fx 0.25, the
    /// result is 50 for any fy.
    /// </summary>
    private static double Interpolate(int topLeft, int topRight, int bottomLeft, int bottomRight, double fx, double fy, int shift)
    {
        byte tl = (byte)(topLeft >> shift);
        byte tr = (byte)(topRight >> shift);
        byte bl = (byte)(bottomLeft >> shift);
        byte br = (byte)(bottomRight >> shift);
        return (1d - fx) * (tl * (1d - fy) + bl * fy) + fx * (tr * (1d - fy) + br * fy);
    }

    /// <summary>
    /// Returns true only when some but not all alphas are zero; otherwise averageColor stays -1.
    /// </summary>
    private bool TryGetAverageOpaqueColor(int[] colors, out int averageColor)
    {
        bool found = false;
        averageColor = -1;
        int count = colors.Length;
        byte[] alphas = new byte[count];
        int transparentCount = 0;

        for (int i = 0; i < count; i++)
        {
            alphas[i] = (byte)(colors[i] >> 24);
            if (alphas[i] == 0)
            {
                transparentCount++;
            }
        }

        if (transparentCount > 0 && transparentCount < count)
        {
            found = true;
            int sumA = 0;
            int sumR = 0;
            int sumG = 0;
            int sumB = 0;
            for (int i = 0; i < count; i++)
            {
                if (alphas[i] > 0)
                {
                    int r = colors[i] >> 16 & 255;
                    int g = colors[i] >> 8 & 255;
                    int b = colors[i] & 255;
                    sumA += alphas[i];
                    sumR += r;
                    sumG += g;
                    sumB += b;
                }
            }

            // Adds the per-visible mean once per transparent corner, so dividing by count yields
            // the visible mean; one visible red of 200 with three transparent corners gives (200 +
            // 200 * 3) / 4 = 200.
            int opaqueCount = count - transparentCount;
            sumA += sumA / opaqueCount * transparentCount;
            sumR += sumR / opaqueCount * transparentCount;
            sumG += sumG / opaqueCount * transparentCount;
            sumB += sumB / opaqueCount * transparentCount;
            byte avgR = (byte)(sumR / count);
            byte avgG = (byte)(sumG / count);
            byte avgB = (byte)(sumB / count);
            byte avgA = (byte)(sumA / count);
            averageColor = avgA << 24 | avgR << 16 | avgG << 8 | avgB;
        }

        return found;
    }
    #endregion
}
