/*
 * Produces two-dimensional gradient noise and multi-octave turbulence from static permutation and
 * gradient tables that all callers share. InitializeTables must run before any noise call. It
 * fills four layers of unit gradient vectors and one shuffled permutation from a seeded integer
 * generator, then copies the first entries of both tables past the end so that corner lookups need
 * no wrapping. Noise2 samples one layer at a point, with optional tile wrapping. ComputeTurbulence
 * snaps the frequencies for seamless tiles and sums Noise2 over octaves, doubling the frequency
 * and halving the weight each time.
 */
using System;

/// <summary>
/// Perlin noise.
/// </summary>
internal sealed class PerlinNoise
{
    /// <summary>
    /// Table size.
    /// </summary>
    private static int TableSize = 256;

    /// <summary>
    /// Table mask.
    /// </summary>
    private static int TableMask = 255;

    /// <summary>
    /// Table bias.
    /// </summary>
    private static int TableBias = 4096;

    /// <summary>
    /// Permutation table.
    /// </summary>
    private static int[] Permutation = new int[(TableSize + TableSize) + 2];

    /// <summary>
    /// Gradient table.
    /// </summary>
    private static double[,,] Gradients = new double[4, 514, 2];

    /// <summary>
    /// Maximum value int32
    /// </summary>
    private static int RandomMax = 2147483647;

    /// <summary>
    /// Coefficient 1.
    /// </summary>
    private static int RandomMultiplier = 16807;

    /// <summary>
    /// Coefficient 2.
    /// </summary>
    private static int RandomQuotient = 127773;

    /// <summary>
    /// Coefficient 3
    /// </summary>
    private static int RandomRemainder = 2836;

    /// <summary>
    /// Ensures the seed is positive and less than int32 max value.
    /// </summary>
    /// <param name="seed">The random generator seed value.</param>
    /// <returns>Normalized seed.</returns>
    public static int ClampSeed(int seed)
    {
        // The result is always in the range 1 to RandomMax - 1. C# remainder keeps the sign of the
        // dividend, so for seed <= 0 the negated remainder is zero or positive: 0 becomes 1, -5
        // becomes 6, and int.MinValue gives a remainder of -2 and becomes 3.
        if (seed <= 0)
        {
            seed = -(seed % (RandomMax - 1)) + 1;
        }

        if (seed > RandomMax - 1)
        {
            seed = RandomMax - 1;
        }

        return seed;
    }

    /// <summary>
    /// Returns next random value.
    /// </summary>
    /// <param name="seed">Random generator seed.</param>
    /// <returns>Random value.</returns>
    public static int NextSeed(int seed)
    {
        // RandomQuotient equals RandomMax / RandomMultiplier (127773) and RandomRemainder equals
        // the remainder (2836), so this split computes seed * 16807 modulo RandomMax without
        // exceeding int range. For example, seed 1 gives 16807, and seed 127773 gives -2836, which
        // the wrap below turns into 2147480811.
        int result = RandomMultiplier * (seed % RandomQuotient) - RandomRemainder * (seed / RandomQuotient);
        if (result <= 0)
        {
            result += RandomMax;
        }

        return result;
    }

    /// <summary>
    /// Initialises permutation and gradient tables.
    /// </summary>
    /// <param name="seed">Initial random generator seed value.</param>
    public static void InitializeTables(int seed)
    {
        int i = 0;
        int j = 0;
        int k = 0;
        // The seed is clamped first because NextSeed needs a value between 1 and RandomMax - 1 to
        // stay in range.
        seed = ClampSeed(seed);
        for (k = 0; k < 4; k++)
        {
            for (i = 0; i < TableSize; i++)
            {
                Permutation[i] = i;
                for (j = 0; j < 2; j++)
                {
                    seed = NextSeed(seed);
                    // The remainder modulo 512, minus 256 and divided by 256, gives components in
                    // [-1, 1); for example, 384 gives 0.5. Each pair is then divided by its length
                    // to form a unit vector.
                    Gradients[k, i, j] = (double)(seed % (TableSize + TableSize) - TableSize) / (double)TableSize;
                }

                double length = Math.Sqrt(
                    Gradients[k, i, 0] * Gradients[k, i, 0] +
                    Gradients[k, i, 1] * Gradients[k, i, 1]);
                Gradients[k, i, 0] /= length;
                Gradients[k, i, 1] /= length;
            }
        }

        // Entries TableSize - 1 down to 0 are shuffled.
        for (i = TableSize - 1; i >= 0; i--)
        {
            // Every entry from 255 down to 0 is swapped with a random index j in 0 to 255, drawn
            // from the seed sequence that continues from the gradient generation.
            k = Permutation[i];
            seed = NextSeed(seed);
            j = seed % TableSize;
            Permutation[i] = Permutation[j];
            Permutation[j] = k;
        }

        // Copying 258 entries into positions 256 to 513 lets Noise2 index Permutation[i + y] with
        // both i and y up to 255 (at most 510) without wrapping. Gradients for all four layers are
        // mirrored the same way.
        for (i = 0; i < TableSize + 2; i++)
        {
            Permutation[TableSize + i] = Permutation[i];
            for (k = 0; k < 4; k++)
            {
                for (j = 0; j < 2; j++)
                {
                    Gradients[k, TableSize + i, j] = Gradients[k, i, j];
                }
            }
        }
    }

    /// <summary>
    /// Returns computed noise value.
    /// </summary>
    /// <param name="index">Noise layer index.</param>
    /// <param name="position">Position.</param>
    /// <param name="stitch">Stitching parameters.</param>
    /// <returns>Noise value.</returns>
    public static double Noise2(int index, double[] position, ref IntRect stitch)
    {
        // Adding TableBias before truncating makes positions down to -4096 positive, so the int
        // cast acts as floor; for example, -0.25 becomes 4095.75, with lattice cell 4095 and
        // fraction 0.75.
        double tx = position[0] + TableBias;
        int x0 = (int)tx;
        int x1 = x0 + 1;
        double fractionX0 = tx - (int)tx;
        double fractionX1 = fractionX0 - 1.0;
        double ty = position[1] + TableBias;
        int y0 = (int)ty;
        int y1 = y0 + 1;
        double fractionY0 = ty - (int)ty;
        double fractionY1 = fractionY0 - 1.0;
        // With stitching, lattice coordinates at or past the tile's wrap edge move back by one
        // tile width or height, so the cells on the far edge reuse the hashes of the cells on the
        // near edge and the tiles join without a seam.
        if (stitch.Width > 0)
        {
            if (x0 >= stitch.WrapX)
            {
                x0 -= stitch.Width;
            }

            if (x1 >= stitch.WrapX)
            {
                x1 -= stitch.Width;
            }

            if (y0 >= stitch.WrapY)
            {
                y0 -= stitch.Height;
            }

            if (y1 >= stitch.WrapY)
            {
                y1 -= stitch.Height;
            }
        }

        // Masking to 0 to 255 keeps every coordinate inside the table; for example, 4096 & 255 =
        // 0.
        x0 &= TableMask;
        x1 &= TableMask;
        y0 &= TableMask;
        y1 &= TableMask;
        // Two levels of permutation lookup hash each of the four lattice corners to a gradient
        // index; the mirrored upper half of the table keeps i + y0 and i + y1 in range.
        int i = Permutation[x0];
        int j = Permutation[x1];
        int b00 = Permutation[i + y0];
        int b10 = Permutation[j + y0];
        int b01 = Permutation[i + y1];
        int b11 = Permutation[j + y1];
        double sx = SCurve(fractionX0);
        double sy = SCurve(fractionY0);
        // Each corner's gradient is dotted with the offset from that corner to the point, and the
        // four dot products are blended first along x and then along y with the smoothed weights.
        // At tx = 4096.25 the fraction is 0.25, which gives sx = 0.15625.
        double a = fractionX0 * Gradients[index, b00, 0] + fractionY0 * Gradients[index, b00, 1];
        double b = fractionX1 * Gradients[index, b10, 0] + fractionY0 * Gradients[index, b10, 1];
        double lower = a + sx * (b - a);
        a = fractionX0 * Gradients[index, b01, 0] + fractionY1 * Gradients[index, b01, 1];
        b = fractionX1 * Gradients[index, b11, 0] + fractionY1 * Gradients[index, b11, 1];
        double upper = a + sx * (b - a);
        return lower + sy * (upper - lower);
    }

    /// <summary>
    /// Returns noise value for specified octaves number.
    /// </summary>
    /// <param name="index">Perlin noise layer index.</param>
    /// <param name="point">Position vector.</param>
    /// <param name="baseFrequencyX">Base frequency X.</param>
    /// <param name="baseFrequencyY">Base frequency Y.</param>
    /// <param name="octaves">Octaves number.</param>
    /// <param name="fractalSum">True - signed noise values are summed.</param>
    /// <param name="stitchTiles">True - tiles are stitched.</param>
    /// <param name="tileX">Tile X.</param>
    /// <param name="tileY">Tile Y.</param>
    /// <param name="tileWidth">Tile width.</param>
    /// <param name="tileHeight">Tile height.</param>
    /// <returns>Noise value.</returns>
    public static double ComputeTurbulence(int index, ref double[] point, double baseFrequencyX, double baseFrequencyY,
        int octaves, bool fractalSum, bool stitchTiles,
        double tileX, double tileY, double tileWidth, double tileHeight)
    {
        double[] vector;
        double result;
        IntRect stitch = default(IntRect);
        double ratio;
        if (stitchTiles)
        {
            // Each frequency is moved to the nearer of the two values that fit a whole number of
            // lattice cells into the tile, judged by ratio. For width 100 and frequency 0.053, the
            // candidates are 0.05 and 0.06; 1.06 < 1.13, so 0.05 is kept. If the floor is 0, the
            // division gives infinity and the upper value is chosen.
            if (baseFrequencyX != 0.0)
            {
                double lower = Math.Floor(tileWidth * baseFrequencyX) / tileWidth;
                double upper = Math.Ceiling(tileWidth * baseFrequencyX) / tileWidth;
                if (baseFrequencyX / lower < upper / baseFrequencyX)
                {
                    baseFrequencyX = lower;
                }
                else
                {
                    baseFrequencyX = upper;
                }
            }

            if (baseFrequencyY != 0.0)
            {
                double lower = Math.Floor(tileHeight * baseFrequencyY) / tileHeight;
                double upper = Math.Ceiling(tileHeight * baseFrequencyY) / tileHeight;
                if (baseFrequencyY / lower < upper / baseFrequencyY)
                {
                    baseFrequencyY = lower;
                }
                else
                {
                    baseFrequencyY = upper;
                }
            }

            // Width and height are the tile size in lattice cells, rounded to the nearest integer.
            // WrapX and WrapY are the biased lattice coordinates of the tile's far edges, which
            // Noise2 compares against.
            stitch.Width = (int)(tileWidth * baseFrequencyX + 0.5);
            stitch.WrapX = (int)(tileX * baseFrequencyX + TableBias + stitch.Width);
            stitch.Height = (int)(tileHeight * baseFrequencyY + 0.5);
            stitch.WrapY = (int)(tileY * baseFrequencyY + TableBias + stitch.Height);
        }

        result = 0.0;
        vector = new double[2] { point[0] * baseFrequencyX, point[1] * baseFrequencyY };
        ratio = 1.0;
        // Each octave doubles the sampling frequency and divides the contribution by a doubling
        // ratio. With fractalSum the signed noise is summed; otherwise absolute values are summed,
        // so that result is never negative.
        for (int i = 0; i < octaves; i++)
        {
            if (fractalSum)
            {
                result += Noise2(index, vector, ref stitch) / ratio;
            }
            else
            {
                result += Math.Abs(Noise2(index, vector, ref stitch)) / ratio;
            }

            vector[0] *= 2.0;
            vector[1] *= 2.0;
            ratio *= 2.0;
            if (stitch.Width > 0)
            {
                stitch.Width *= 2;
                // Doubling a biased value doubles the bias too, so it is subtracted once: 2 * (u +
                // 4096) - 4096 = 2u + 4096, which keeps the wrap edge in step with the doubled
                // coordinates.
                stitch.WrapX = 2 * stitch.WrapX - TableBias;
                stitch.Height *= 2;
                stitch.WrapY = 2 * stitch.WrapY - TableBias;
            }
        }

        return result;
    }

    private static double SCurve(double value)
    {
        // This is the smoothstep curve 3t² - 2t³, which is 0 at 0, 0.5 at 0.5 and 1 at 1, and has
        // zero slope at both ends, so the interpolation has no creases at cell borders.
        return value * value * (3.0 - 2.0 * value);
    }
}
