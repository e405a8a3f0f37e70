/*
 * Generates two-dimensional gradient noise from static tables, with optional fractal summing and
 * tile stitching. Initialize must run first. It fills four channels of unit gradients and one
 * shuffled permutation from a seeded Park-Miller generator, then duplicates them so indices up to
 * 513 are valid. Noise2D evaluates one octave for a channel, and Turbulence sums octaves of it,
 * doubling the frequency and halving the weight each time. Every call shares this static state, so
 * reseeding changes all later results.
 */
using System;

internal sealed class PerlinNoiseGenerator
{
    private static int tableSize = 256;

    private static int tableMask = 255;

    /// <summary>
    /// Added to both coordinates so they stay positive and the int cast acts as a floor for inputs
    /// above minus this value.
    /// </summary>
    private static int perlinOffset = 4096;

    private static int[] latticeSelector = new int[tableSize + tableSize + 2];

    private static double[,,] gradients = new double[4, 514, 2];

    /// <summary>
    /// Constants of the Park-Miller minimal standard generator: modulus 2^31-1, multiplier 16807,
    /// and Schrage's quotient and remainder, where 127773 × 16807 + 2836 equals the modulus.
    /// </summary>
    private static int randomModulus = int.MaxValue;

    private static int randomMultiplier = 16807;

    private static int randomQuotient = 127773;

    private static int randomRemainder = 2836;

    /// <summary>
    /// Maps any int into 1 to modulus-1, the generator's valid range: 0 becomes 1, -5 becomes 6,
    /// and int.MaxValue becomes int.MaxValue - 1.
    /// </summary>
    public static int ClampSeed(int seed)
    {
        if (seed <= 0)
        {
            seed = -(seed % (randomModulus - 1)) + 1;
        }
        if (seed > randomModulus - 1)
        {
            seed = randomModulus - 1;
        }
        return seed;
    }

    public static int NextRandom(int seed)
    {
        // Schrage's method computes 16807 × seed mod (2^31-1) without overflowing int; a
        // non-positive result is lifted by one modulus.
        int result = randomMultiplier * (seed % randomQuotient) - randomRemainder * (seed / randomQuotient);
        if (result <= 0)
        {
            result += randomModulus;
        }
        return result;
    }

    public static void Initialize(int seed)
    {
        int index = 0;
        int component = 0;
        int channel = 0;
        seed = ClampSeed(seed);
        for (channel = 0; channel < 4; channel++)
        {
            for (index = 0; index < tableSize; index++)
            {
                latticeSelector[index] = index;
                for (component = 0; component < 2; component++)
                {
                    seed = NextRandom(seed);
                    // seed % 512 - 256 gives -256 to 255, so each component lands in [-1, 1)
                    // before the pair is scaled to unit length.
                    gradients[channel, index, component] = (double)(seed % (tableSize + tableSize) - tableSize) / (double)tableSize;
                }
                double length = Math.Sqrt(gradients[channel, index, 0] * gradients[channel, index, 0] + gradients[channel, index, 1] * gradients[channel, index, 1]);
                gradients[channel, index, 0] /= length;
                gradients[channel, index, 1] /= length;
            }
        }
        // Shuffles the permutation from the top down, swapping each entry with a random position
        // anywhere in 0 to 255.
        for (index = tableSize - 1; index >= 0; index--)
        {
            int swap = latticeSelector[index];
            seed = NextRandom(seed);
            component = seed % tableSize;
            latticeSelector[index] = latticeSelector[component];
            latticeSelector[component] = swap;
        }
        // Copies the first 258 permutation entries and gradients into the upper half, so sums such
        // as left + by0 (up to 510) index without wrapping.
        for (index = 0; index < tableSize + 2; index++)
        {
            latticeSelector[tableSize + index] = latticeSelector[index];
            for (channel = 0; channel < 4; channel++)
            {
                for (component = 0; component < 2; component++)
                {
                    gradients[channel, tableSize + index, component] = gradients[channel, index, component];
                }
            }
        }
    }

    public static double Noise2D(int channel, double[] point, ref NoiseBounds bounds)
    {
        // Example: x of 2.3 gives position 4098.3, lattice cell 4098, rx0 0.3 and rx1 -0.7, which
        // are the offsets from the left and right corners.
        double position = point[0] + perlinOffset;
        int bx0 = (int)position;
        int bx1 = bx0 + 1;
        double rx0 = position - (int)position;
        double rx1 = rx0 - 1.0;
        position = point[1] + perlinOffset;
        int by0 = (int)position;
        int by1 = by0 + 1;
        double ry0 = position - (int)position;
        double ry1 = ry0 - 1.0;
        // With stitching on, a corner at or past the tile's right or bottom edge is shifted back
        // by the tile size, so opposite edges use the same lattice values.
        if (bounds.bafb > 0)
        {
            if (bx0 >= bounds.bafd)
            {
                bx0 -= bounds.bafb;
            }
            if (bx1 >= bounds.bafd)
            {
                bx1 -= bounds.bafb;
            }
            if (by0 >= bounds.bafe)
            {
                by0 -= bounds.bafc;
            }
            if (by1 >= bounds.bafe)
            {
                by1 -= bounds.bafc;
            }
        }
        // Masking keeps lattice coordinates in 0 to 255 before the two-level permutation lookup
        // hashes each corner.
        bx0 &= tableMask;
        bx1 &= tableMask;
        by0 &= tableMask;
        by1 &= tableMask;
        int left = latticeSelector[bx0];
        int right = latticeSelector[bx1];
        int b00 = latticeSelector[left + by0];
        int b10 = latticeSelector[right + by0];
        int b01 = latticeSelector[left + by1];
        int b11 = latticeSelector[right + by1];
        // The s-curve weights make the blend smooth at cell edges; SCurve(0) is 0 and SCurve(0.5)
        // is 0.5.
        double sx = SCurve(rx0);
        double sy = SCurve(ry0);
        // Each corner's gradient is dotted with the offset from that corner, blended along x for
        // the lower and upper rows, and finally blended along y.
        double u = rx0 * gradients[channel, b00, 0] + ry0 * gradients[channel, b00, 1];
        double v = rx1 * gradients[channel, b10, 0] + ry0 * gradients[channel, b10, 1];
        double lower = u + sx * (v - u);
        u = rx0 * gradients[channel, b01, 0] + ry1 * gradients[channel, b01, 1];
        v = rx1 * gradients[channel, b11, 0] + ry1 * gradients[channel, b11, 1];
        double upper = u + sx * (v - u);
        return lower + sy * (upper - lower);
    }

    public static double Turbulence(int channel, ref double[] point, double baseFrequencyX, double baseFrequencyY, int octaves, bool fractalSum, bool stitchTiles, double tileX, double tileY, double tileWidth, double tileHeight)
    {
        NoiseBounds bounds = default(NoiseBounds);
        // Stitching rounds each base frequency to the floor or ceiling of cells per tile,
        // whichever ratio is smaller. Example: width 100 and frequency 0.047 give 0.04 and 0.05;
        // 1.175 is not below 1.0638, so 0.05 is used and the tile spans 5 cells.
        if (stitchTiles)
        {
            if (baseFrequencyX != 0.0)
            {
                double lowFrequency = Math.Floor(tileWidth * baseFrequencyX) / tileWidth;
                double highFrequency = Math.Ceiling(tileWidth * baseFrequencyX) / tileWidth;
                baseFrequencyX = (baseFrequencyX / lowFrequency < highFrequency / baseFrequencyX) ? lowFrequency : highFrequency;
            }
            if (baseFrequencyY != 0.0)
            {
                double lowFrequency = Math.Floor(tileHeight * baseFrequencyY) / tileHeight;
                double highFrequency = Math.Ceiling(tileHeight * baseFrequencyY) / tileHeight;
                baseFrequencyY = (baseFrequencyY / lowFrequency < highFrequency / baseFrequencyY) ? lowFrequency : highFrequency;
            }
            bounds.bafb = (int)(tileWidth * baseFrequencyX + 0.5);
            bounds.bafd = (int)(tileX * baseFrequencyX + perlinOffset + bounds.bafb);
            bounds.bafc = (int)(tileHeight * baseFrequencyY + 0.5);
            bounds.bafe = (int)(tileY * baseFrequencyY + perlinOffset + bounds.bafc);
        }
        // Each octave adds noise at double the previous frequency and half the weight; without
        // fractalSum, absolute values are summed instead of signed ones.
        double sum = 0.0;
        double[] vector = new double[2];
        vector[0] = point[0] * baseFrequencyX;
        vector[1] = point[1] * baseFrequencyY;
        double ratio = 1.0;
        for (int octave = 0; octave < octaves; octave++)
        {
            if (fractalSum)
            {
                sum += Noise2D(channel, vector, ref bounds) / ratio;
            }
            else
            {
                sum += Math.Abs(Noise2D(channel, vector, ref bounds)) / ratio;
            }
            vector[0] *= 2.0;
            vector[1] *= 2.0;
            ratio *= 2.0;
            // Stitch bounds scale with the frequency; the wrap edge doubles around the fixed
            // offset, so it still marks the tile end.
            if (bounds.bafb > 0)
            {
                bounds.bafb *= 2;
                bounds.bafd = 2 * bounds.bafd - perlinOffset;
                bounds.bafc *= 2;
                bounds.bafe = 2 * bounds.bafe - perlinOffset;
            }
        }
        return sum;
    }

    private static double SCurve(double t)
    {
        return t * t * (3.0 - 2.0 * t);
    }
}
