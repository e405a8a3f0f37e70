/*
 * Selects a colour transform for each tile of the image held in the encoder's code list, applies
 * it to that tile's pixels in place, and writes a short header and the per-tile transform image
 * through the encoder's bit writer. Tiles are squares with side 1 << the encoder's bit depth,
 * visited in row-major order. Each tile's search favours values that match the tile before it and
 * the tile above, and is scored against red and blue histograms collected from tiles already done.
 * EncodeRegion and EncodeStrip both fill transformImage and write it; ResetModel writes a header
 * and transforms the whole image.
 */
using System;
using System.Collections.Generic;

internal sealed partial class BlockEncoder
{
    private readonly BitWriter2 bitWriter;
    private readonly IndexedImageEncoder encoder;
    /// <summary>
    /// Holds one ARGB-packed transform per tile at index tileY * tilesX + tileX, so transformSize
    /// must cover every tile.
    /// </summary>
    private readonly int[] transformImage;
    private readonly int[] pixels;

    public BlockEncoder(int transformSize, long pixelCount, IndexedImageEncoder encoder)
    {
        pixels = new int[pixelCount];
        transformImage = new int[transformSize];
        this.encoder = encoder;
        bitWriter = encoder.GetBitWriter();
    }

    public void EncodeRegion(int width, int height, int quality, BufferPool2 pool)
    {
        int bits = encoder.GetBitDepth();
        // Tile counts round up so partial tiles on the right and bottom edges still get a
        // transform: width 100 with bits 4 (16-pixel tiles) gives 7 columns.
        int tilesX = Jpeg2000Helpers.CeilDivideByPowerOfTwo(width, bits);
        int tilesY = Jpeg2000Helpers.CeilDivideByPowerOfTwo(height, bits);
        // The transforms have to be in place before WriteBlock, which serialises transformImage as
        // it stands.
        ComputeTransforms(width, height, bits, quality);
        // Of the three header writes, only the second value differs between paths: 1 here, 0 in
        // EncodeStrip, 2 in ResetModel.
        bitWriter.WriteBits(1, 1);
        bitWriter.WriteBits(1, 2);
        bitWriter.WriteBits(bits - 2, 3);
        DeflateBlockWriter.WriteBlock(transformImage, encoder.GetSymbolTable(), encoder.channelBuffers, tilesX, tilesY, quality, bitWriter, pool);
    }

    public void EncodeStrip(int quality, bool optimize, BufferPool2 pool)
    {
        int bits = encoder.GetBitDepth();
        int tilesX = Jpeg2000Helpers.CeilDivideByPowerOfTwo(encoder.SourceWidth(), bits);
        int tilesY = Jpeg2000Helpers.CeilDivideByPowerOfTwo(encoder.SourceHeight(), bits);
        ComputeStripTransforms(encoder.SourceWidth(), encoder.SourceHeight(), bits, optimize);
        bitWriter.WriteBits(1, 1);
        bitWriter.WriteBits(0, 2);
        bitWriter.WriteBits(bits - 2, 3);
        DeflateBlockWriter.WriteBlock(transformImage, encoder.GetSymbolTable(), encoder.channelBuffers, tilesX, tilesY, quality, bitWriter, pool);
    }

    public void ResetModel()
    {
        bitWriter.WriteBits(1, 1);
        bitWriter.WriteBits(2, 2);
        EntropyEstimator.ApplyColorTransform(encoder.GetCodeList().ayjf(), 0, encoder.SourceWidth() * encoder.SourceHeight());
    }

    /// <summary>
    /// Fills transformImage and rewrites the code list's pixels tile by tile. The histograms
    /// persist across tiles, and a tile's own pixels are added only after its transform is chosen
    /// and applied. So tile N is scored only against transformed data from tiles 0 to N-1.
    /// </summary>
    private void ComputeTransforms(int width, int height, int bits, int quality)
    {
        int tileSize = 1 << bits;
        int tilesX = Jpeg2000Helpers.CeilDivideByPowerOfTwo(width, bits);
        int tilesY = Jpeg2000Helpers.CeilDivideByPowerOfTwo(height, bits);
        int[] redHistogram = new int[256];
        int[] blueHistogram = new int[256];
        // current carries over between iterations and is passed as previous, so at tileX 0 it
        // holds the last tile of the row above.
        Rgb24Color current = default(Rgb24Color);
        Rgb24Color above = default(Rgb24Color);
        above.Clear();
        current.Clear();
        IList<int> argb = encoder.GetCodeList().ayjf();
        for (int tileY = 0; tileY < tilesY; tileY++)
        {
            for (int tileX = 0; tileX < tilesX; tileX++)
            {
                int startX = tileX * tileSize;
                int startY = tileY * tileSize;
                int endX = MathUtil.Min(startX + tileSize, width);
                int endY = MathUtil.Min(startY + tileSize, height);
                int tileIndex = tileY * tilesX + tileX;
                // The first tile row has no tile above, so above stays cleared there; later rows
                // read back the value already stored for the tile directly above.
                if (tileY != 0)
                {
                    above.SetArgb(transformImage[tileIndex - tilesX]);
                }

                current = FindBestTransform(tileX, tileY, bits, current, above, quality, width, height, redHistogram, blueHistogram);
                transformImage[tileIndex] = current.ToArgb();
                ApplyTransformToTile(width, height, startX, startY, tileSize, current);
                for (int y = startY; y < endY; y++)
                {
                    int index = y * width + startX;
                    for (int end = index + endX - startX; index < end; index++)
                    {
                        int pixel = argb[index];
                        // Skips a pixel that equals both of the two entries before it, or that
                        // matches the entry one row up while its two left neighbours also match
                        // theirs. Only the red byte (bits 16-23) and the blue byte (bits 0-7) are
                        // counted.
                        if (index < 2 || pixel != argb[index - 2] || pixel != argb[index - 1])
                        {
                            if (index < width + 2 || argb[index - 2] != argb[index - width - 2] || argb[index - 1] != argb[index - width - 1] || pixel != argb[index - width])
                            {
                                redHistogram[pixel >> 16 & 255]++;
                                blueHistogram[pixel & 255]++;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts at the tile's top-left entry and moves down one row at a time by adding width. Each
    /// row is clipped: a 16-pixel tile at startX 96 in a 100-wide image covers 4 columns.
    /// </summary>
    private void ApplyTransformToTile(int width, int height, int startX, int startY, int tileSize, Rgb24Color transform)
    {
        int index = 0;
        int tileWidth = MathUtil.Min(tileSize, width - startX);
        int rows = MathUtil.Min(tileSize, height - startY);
        index += startY * width + startX;
        while (rows-- > 0)
        {
            EntropyEstimator.ApplyInverseColorTransform(transform, encoder.GetCodeList().ayjf(), index, tileWidth);
            index += width;
        }
    }

    /// <summary>
    /// Starts from a cleared value. The red search sets beml, then the blue search sets bemk and
    /// bemm, both writing into the same best through ref. Example: tile (2,1) with bits 4 and width
    /// 40 spans x 32 to 39, so tileWidth is 8.
    /// </summary>
    private Rgb24Color FindBestTransform(int tileX, int tileY, int bits, Rgb24Color previous, Rgb24Color above, int quality, int width, int height, int[] redHistogram, int[] blueHistogram)
    {
        int tileSize = 1 << bits;
        int startY = tileY * tileSize;
        int startX = tileX * tileSize;
        int endX = MathUtil.Min(startX + tileSize, width);
        int endY = MathUtil.Min(startY + tileSize, height);
        int tileWidth = endX - startX;
        int tileHeight = endY - startY;
        int offset = startY * width + startX;
        Rgb24Color best = default(Rgb24Color);
        best.Clear();
        OptimizeRedCoefficient(offset, width, tileWidth, tileHeight, previous, above, quality, redHistogram, ref best);
        OptimizeBlueCoefficients(offset, width, tileWidth, tileHeight, previous, above, quality, blueHistogram, ref best);
        return best;
    }

    /// <summary>
    /// Greedy search from (0, 0). At each level, every direction in biqw, scaled by that level's
    /// biqx step, is tried around the current best pair, and any cheaper candidate becomes the new
    /// centre at once. Quality below 25 runs 1 level, 25 to 50 runs 4, and above 50 runs all of
    /// biqx.
    /// </summary>
    private void OptimizeBlueCoefficients(int offset, int width, int tileWidth, int tileHeight, Rgb24Color previous, Rgb24Color above, int quality, int[] histogram, ref Rgb24Color result)
    {
        int levels = quality < 25 ? 1 : quality > 50 ? DeflateTables.biqx.Length : 4;
        int bestFirst = 0;
        int bestSecond = 0;
        float bestCost = (float)EstimateBlueCost(offset, width, tileWidth, tileHeight, previous, above, bestFirst, bestSecond, histogram);
        for (int level = 0; level < levels; level++)
        {
            int step = DeflateTables.biqx[level];
            for (int direction = 0; direction < DeflateTables.biqw.Length; direction++)
            {
                int first = DeflateTables.biqw[direction][0] * step + bestFirst;
                int second = DeflateTables.biqw[direction][1] * step + bestSecond;
                float cost = (float)EstimateBlueCost(offset, width, tileWidth, tileHeight, previous, above, first, second, histogram);
                if (cost < bestCost)
                {
                    bestCost = cost;
                    bestFirst = first;
                    bestSecond = second;
                }

                if (quality < 25 && level == 4)
                {
                    break;
                }
            }

            // If a step of 2 still leaves the pair at (0, 0), the remaining levels are skipped.
            if (step == 2 && bestFirst == 0 && bestSecond == 0)
            {
                break;
            }
        }

        // The byte cast wraps negatives, so -3 is stored as 253; the cost functions compare
        // through the same cast.
        result.bemk = (byte)bestFirst;
        result.bemm = (byte)bestSecond;
    }

    /// <summary>
    /// Each iteration tries best - delta and best + delta, with delta halving from 32, and keeps
    /// whichever is cheaper. The iteration count is 4 + (7 * quality &gt;&gt; 8): quality 100 gives
    /// 700 &gt;&gt; 8 = 2, so 6 iterations ending at delta 1.
    /// </summary>
    private void OptimizeRedCoefficient(int offset, int width, int tileWidth, int tileHeight, Rgb24Color previous, Rgb24Color above, int quality, int[] histogram, ref Rgb24Color result)
    {
        int iterations = 4 + (7 * quality >> 8);
        int best = 0;
        double bestCost = EstimateRedCost(offset, width, tileWidth, tileHeight, previous, above, best, histogram);
        for (int iteration = 0; iteration < iterations; iteration++)
        {
            int delta = 32 >> iteration;
            // From quality 110 on, a seventh iteration is requested, and 32 >> 6 is 0; with a
            // delta of 0 the inner loop's shift would never advance.
            if (delta == 0)
            {
                break;
            }
            for (int shift = -delta; shift <= delta; shift += 2 * delta)
            {
                int candidate = shift + best;
                double cost = EstimateRedCost(offset, width, tileWidth, tileHeight, previous, above, candidate, histogram);
                if (cost < bestCost)
                {
                    bestCost = cost;
                    best = candidate;
                }
            }
        }

        result.beml = (byte)best;
    }

    /// <summary>
    /// Scores each of the 14 predictors over one tile and returns the cheapest index. Each pixel
    /// and its prediction are combined by MergeByteLanes, and the four bytes of the result fill
    /// four fresh 256-bin histograms. The first row predicts from the left neighbour (a fixed
    /// constant at column 0), the first column from the entry one row up, and the rest from the
    /// predictor.
    /// </summary>
    private int SelectBestPredictor(int width, int height, int tileX, int tileY, int bits, int[][] accumulated)
    {
        int predictorCount = 14;
        int startX = tileX << bits;
        int startY = tileY << bits;
        int tileSize = 1 << bits;
        int rows = MathUtil.Min(tileSize, height - startY);
        int columns = MathUtil.Min(tileSize, width - startX);
        double bestCost = float.MaxValue;
        int bestPredictor = 0;
        for (int mode = 0; mode < predictorCount; mode++)
        {
            int rowOffset = 0;
            BufferHandler predictor = PredictorFunctions.Predictors[mode];
            int[][] histograms = new int[4][];
            for (int i = 0; i < histograms.Length; i++)
            {
                histograms[i] = new int[256];
            }

            for (int y = 0; y < rows; y++)
            {
                int row = startY + y;
                int previousRowOffset = rowOffset;
                rowOffset = previousRowOffset + width;
                for (int x = 0; x < columns; x++)
                {
                    int column = startX + x;
                    int predicted;
                    if (row == 0)
                    {
                        predicted = column == 0 ? -16777216 : pixels[rowOffset + column - 1];
                    }
                    else if (column == 0)
                    {
                        predicted = pixels[previousRowOffset + column];
                    }
                    else
                    {
                        predicted = predictor.Invoke(pixels[rowOffset + column - 1], pixels, previousRowOffset + column);
                    }

                    AddToHistograms(histograms, (uint)Jpeg2000Helpers.MergeByteLanes(pixels[rowOffset + column], predicted));
                }
            }

            double cost = ComputeHistogramsCost(accumulated, histograms);
            // Both costs are rounded to six decimals and compared strictly, so ties keep the lower
            // mode.
            if (Math.Round(cost, 6) < Math.Round(bestCost, 6))
            {
                bestCost = cost;
                bestPredictor = mode;
            }
        }

        return bestPredictor;
    }

    /// <summary>
    /// Builds a histogram of the tile under the trial pair with afcd and scores it by ComputeCost.
    /// It then subtracts 3 for each match with the previous or above tile's stored value, and for
    /// each zero coefficient. Example: first = 0 with previous.bemk and above.bemk also 0 takes off
    /// 9 from first alone.
    /// </summary>
    private double EstimateBlueCost(int offset, int width, int tileWidth, int tileHeight, Rgb24Color previous, Rgb24Color above, int first, int second, int[] accumulated)
    {
        int[] histogram = new int[256];
        EntropyEstimator.afcd(encoder.GetCodeList(), offset, width, tileWidth, tileHeight, (byte)first, (byte)second, histogram);
        double cost = ComputeCost(accumulated, histogram);
        if ((byte)first == previous.bemk)
        {
            cost -= 3d;
        }

        if ((byte)first == above.bemk)
        {
            cost -= 3d;
        }

        if ((byte)second == previous.bemm)
        {
            cost -= 3d;
        }

        if ((byte)second == above.bemm)
        {
            cost -= 3d;
        }

        if (first == 0)
        {
            cost -= 3d;
        }

        if (second == 0)
        {
            cost -= 3d;
        }

        return cost;
    }

    /// <summary>
    /// Same scheme for the single red coefficient against beml, so the discount is at most 9.
    /// </summary>
    private double EstimateRedCost(int offset, int width, int tileWidth, int tileHeight, Rgb24Color previous, Rgb24Color above, int coefficient, int[] accumulated)
    {
        int[] histogram = new int[256];
        EntropyEstimator.afce(encoder.GetCodeList(), offset, width, tileWidth, tileHeight, (byte)coefficient, histogram);
        double cost = ComputeCost(accumulated, histogram);
        if ((byte)coefficient == previous.beml)
        {
            cost -= 3d;
        }

        if ((byte)coefficient == above.beml)
        {
            cost -= 3d;
        }

        if (coefficient == 0)
        {
            cost -= 3d;
        }

        return cost;
    }

    private double ComputeCost(int[] accumulated, int[] histogram)
    {
        return EntropyEstimator.EstimateHistogramCost(histogram, accumulated) + ComputeZeroBias(histogram, 3, 2.4);
    }

    /// <summary>
    /// Weights bin 0 by weight and bins i and 256 - i by factor, shrinking factor by 0.6 per step
    /// up to i = 15. Returns -0.1 times the sum, so mass near zero lowers the cost. Example with
    /// weight 3 and factor 2.4: bin 0 = 10 and bins 1 and 255 = 5 each give 30 + 24 = 54, so the
    /// result is -5.4.
    /// </summary>
    private double ComputeZeroBias(int[] histogram, int weight, double factor)
    {
        double sum = weight * histogram[0];
        for (int i = 1; i < 16; i++)
        {
            sum += factor * (histogram[i] + histogram[256 - i]);
            factor *= 0.6;
        }

        return (float)(-0.1 * sum);
    }

    private double ComputeHistogramsCost(int[][] accumulated, int[][] histograms)
    {
        double cost = 0d;
        for (int channel = 0; channel < 4; channel++)
        {
            cost += ComputeZeroBias(histograms[channel], 1, 0.94);
            cost += EntropyEstimator.EstimateHistogramCost(histograms[channel], accumulated[channel]);
        }

        return Math.Round(cost, 6);
    }

    /// <summary>
    /// Sends the highest byte to histograms[0] and the lowest to histograms[3]; the unsigned shift
    /// keeps the top byte in 0 to 255.
    /// </summary>
    private void AddToHistograms(int[][] histograms, uint value)
    {
        histograms[0][(int)value >>> 24]++;
        histograms[1][(int)value >>> 16 & 255]++;
        histograms[2][(int)value >>> 8 & 255]++;
        histograms[3][(int)value & 255]++;
    }
}
