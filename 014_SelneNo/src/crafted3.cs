using System;

/// <summary>
/// Represents a random number generator.
/// </summary>
internal sealed class RandomGenerator
{
    #region System variables.
    /// <summary>
    /// Index of the first random variable.
    /// </summary>
    private int firstIndex = 0;

    /// <summary>
    /// Index of the second random variable.
    /// </summary>
    private int secondIndex = 21;
    /// <summary>
    /// Slot 0 is never seeded or read; the table lives in slots 1 to 55.
    /// </summary>
    int[] seedArray = new int[56];
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes the generator from the given seed value.
    /// </summary>
    internal RandomGenerator(int seed = 1)
    {
        int i, value, mj, previous, pass, index;

        /* Set initial seed value using the desired value. */
        mj = seed == int.MinValue ? int.MaxValue : System.Math.Abs(seed);
        // Math.Abs(int.MinValue) overflows, hence the clamp above; a seed and its negation give
        // the same sequence.
        previous = 161803398 - mj;
        /* Last element of the array is a function of the initial seed
         * value.
         */
        seedArray[55] = previous;
        value = 1;
        /* We use a pseudo quasi-random sequence to generate the initial range
         * values over the entire range of acceptable values.
         */
        for (i = 1; i < 55; i++)
        {
            // 21 and 55 share no factor, so i = 1..54 writes each slot 1..54 exactly once, in
            // scattered order.
            index = 21 * i % 55;
            seedArray[index] = value;
            value = previous - value;
            // Wrapping by int.MaxValue keeps every table entry non-negative.
            if (value < 0) { value += int.MaxValue; }
            previous = seedArray[index];
        }
        /* We apply a simple permutation to each of the random range seeds
         * four times to provide additional psuedo-randomization.
         */
        for (pass = 1; pass < 5; pass++)
        {
            // Four passes; the subtracted index 1 + (mj + 30) % 55 always lies in 1..55.
            for (mj = 1; mj < 56; mj++)
            {
                seedArray[mj] -= seedArray[1 + (mj + 30) % 55];
                if (seedArray[mj] < 0) { seedArray[mj] += int.MaxValue; }
            }
        }
        firstIndex = 0;
        secondIndex = 21;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Creates a new random number generator using the default seed.
    /// </summary>
    /// <returns>New random number generator</returns>
    internal static RandomGenerator Create()
    {
        // Fixed seed, so every generator from Create yields the same sequence.
        return new RandomGenerator(1);
    }

    protected double NextDouble()
    {
        // The factor is about 1 / int.MaxValue and samples stay below int.MaxValue, so results lie
        // in [0, 1).
        return NextSample() * 4.656612875245797E-10;
    }

    private int NextSample()
    {
        int first = firstIndex;
        int second = secondIndex;
        // Both cursors wrap to 1, not 0, keeping slot 0 out of use.
        if (++first >= 56)
        {
            first = 1;
        }
        if (++second >= 56)
        {
            second = 1;
        }
        int value = seedArray[first] - seedArray[second];
        // With the wrap below, this bounds the result to 0..int.MaxValue - 1.
        if (value == int.MaxValue)
        {
            value--;
        }
        if (value < 0)
        {
            value += int.MaxValue;
        }
        // Writing the result back advances the state; the same seed always replays the same
        // sequence.
        seedArray[first] = value;
        firstIndex = first;
        secondIndex = second;
        return value;
    }

    internal int NextInt()
    {
        return NextSample();
    }

    internal int NextInt(int maxValue)
    {
        // Truncation gives 0..maxValue - 1 for positive maxValue, e.g. 0.73 * 10 -> 7; zero always
        // gives 0.
        return (int)(NextDouble() * maxValue);
    }

    internal double SampleDouble()
    {
        return NextDouble();
    }
    #endregion
}

/// <summary>
/// Refines a sample by bisecting towards the boundary and intersecting the bracketing lines.
/// </summary>
internal sealed class IntersectionRefiner : IVectorTransformer
{
    /// <summary>
    /// samples must hold at least three values; only those three are replaced, and only when mesh
    /// rejects the sample and the first Lerp is not negative.
    /// </summary>
    public void Transform(float[] samples, SampleFilter mesh, IMatrixOperations terminator)
    {
        if (mesh(samples) == true)
            return;
        // terminator is checked only after mesh, so a null terminator goes unnoticed when the
        // sample is already accepted.
        if (terminator == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312490712));
        }

        var sampleCopy = new float[3];

        // Copy the sample aside since it is converted in place
        Array.Copy(samples, sampleCopy, sampleCopy.Length);

        // Move to LCh space
        LabPelviliaConverter.DenormalizeLab(sampleCopy);
        LabPelviliaConverter.LabToLch(sampleCopy, sampleCopy);

        var xix0 = sampleCopy[0];
        var yix0 = sampleCopy[1];
        var u0 = sampleCopy[2];
        var limit = terminator.GetLimit(u0);

        // Angle in degrees of the ray from (limit, 0) through the original point; the search looks
        // for the point (xiy, Lerp) on this same ray.
        var v_angle_0 = (float)(Math.Atan2(yix0, limit - xix0) * 180 / Math.PI);

        // A value of -1 marks a bracket side not yet found.
        var yixp1 = -1f;
        var xixp1 = -1f;
        var yixp0 = -1f;
        var xixp0 = -1f;

        var compareResult = limit;
        var xiy = xix0;

        var convolve = terminator.Lerp(u0, xiy);
        if (convolve < 0f)
        {
            return;
        }

        // Use a binary search until both sides of the desired angle are found within precision. Then intersect
        // the line through the bracketing points with the line through the original sample
        while (true)
        {
            // jump to the next angle to solve
            double angleDelta = (float)Math.Atan2(convolve, limit - xiy) * 180d / Math.PI - v_angle_0;

            // Each step moves xiy by half its distance to the previous xiy, first measured from
            // limit: a non-positive delta moves it up, a positive one down. With limit 100 and
            // xix0 60 the first step gives 80, then steps of 10, 5 and so on.
            if (angleDelta <= 0)
            {
                // A point within 0.005 degrees becomes this side's bracket; the loop ends only
                // once the other side also has one.
                if (Math.Abs(angleDelta) <= 0.005f)
                {
                    yixp1 = convolve;
                    xixp1 = xiy;

                    if (yixp0 >= 0)
                        break;
                }
                var tI3ref = xiy;
                xiy += Math.Abs(compareResult - xiy) / 2f;
                compareResult = tI3ref;
            }
            else
            {
                if (Math.Abs(angleDelta) <= 0.005f)
                {
                    yixp0 = convolve;
                    xixp0 = xiy;
                    if (yixp1 >= 0)
                        break;
                }
                var tI3ref = xiy;
                xiy -= Math.Abs(compareResult - xiy) / 2f;
                compareResult = tI3ref;
            }
            convolve = terminator.Lerp(u0, xiy);
        }

        // Line through the original point and (limit, 0), written as x = intercept_0 * y + var0;
        // at y = 0 it gives x = limit.
        double intercept_0 = (limit - xix0) / (0d - yix0);
        double var0 = xix0 - intercept_0 * yix0;

        // Slope of the line through the two brackets, in the same x-in-terms-of-y form; the next
        // line solves both lines for the y where they meet.
        double valtanh = (xixp0 - xixp1) / (yixp0 - yixp1);
        double yixI = (xixp1 - valtanh * yixp1 - var0) / (intercept_0 - valtanh);
        double xixI = intercept_0 * yixI + var0;
        sampleCopy[0] = (float)xixI;
        sampleCopy[1] = (float)yixI;
        // Hue is kept; only the first two components move.
        sampleCopy[2] = u0;

        // Move back to Lab space
        LabPelviliaConverter.LchToLab(sampleCopy, sampleCopy);
        LabPelviliaConverter.NormalizeLab(sampleCopy);
        Array.Copy(sampleCopy, samples, sampleCopy.Length);
    }
}
