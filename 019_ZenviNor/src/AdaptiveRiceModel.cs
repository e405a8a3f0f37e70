/*
 * Tracks running statistics for one coding context: a sum of error magnitudes, a bias accumulator,
 * a correction level clamped to -128..127, and an occurrence count. Update folds in each error,
 * halves the sums and the count when the count reaches the reset threshold, and steps the
 * correction by one whenever the bias leaves the range (-count, 0].
 */
using System;

/// <summary>
/// Adaptive context statistics for Golomb-Rice coding of prediction errors.
/// </summary>
internal sealed class AdaptiveRiceModel
{
    private int magnitudeSum;
    private int biasSum;
    private int correction;
    private int count;

    public AdaptiveRiceModel(int initialMagnitude)
    {
        magnitudeSum = initialMagnitude;
        biasSum = 0;
        correction = 0;
        // Count starts at 1 so the loop in ComputeShift can end; with a count of 0 it would never
        // exceed a positive sum.
        count = 1;
    }

    public int GetLevel()
    {
        return correction;
    }

    public int ComputeCode(int codingParameter)
    {
        if (codingParameter != 0)
        {
            return 0;
        }

        return IntMath.GetSignMask(2 * biasSum + count - 1);
    }

    public void Update(int error, int nearLossless, int resetThreshold)
    {
        magnitudeSum += Math.Abs(error);
        biasSum += error * (2 * nearLossless + 1);
        if (count == resetThreshold)
        {
            magnitudeSum >>= 1;
            biasSum >>= 1;
            count >>= 1;
        }

        count++;
        if (biasSum <= -count)
        {
            biasSum += count;
            if (correction > -128)
            {
                correction--;
            }

            if (biasSum <= -count)
            {
                biasSum = -count + 1;
            }
        }
        else if (biasSum > 0)
        {
            biasSum -= count;
            if (correction < 127)
            {
                correction++;
            }

            if (biasSum > 0)
            {
                biasSum = 0;
            }
        }
    }

    public int ComputeShift()
    {
        int shift = 0;
        // Finds the smallest k with count·2^k ≥ magnitudeSum; for example, count 4 and sum 20 give
        // 3.
        while (count << shift < magnitudeSum)
        {
            shift++;
        }

        return shift;
    }
}
