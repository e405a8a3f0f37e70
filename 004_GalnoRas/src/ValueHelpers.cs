using System;

internal static class ValueHelpers
{
    /// <summary>
    /// A difference of exactly 0.00001 makes both AreEqual and AreNotEqual return false, and so
    /// does NaN on either side.
    /// </summary>
    internal static bool AreEqual(float first, float second)
    {
        return Math.Abs(first - second) < 0.00001f;
    }

    internal static bool AreNotEqual(float first, float second)
    {
        return Math.Abs(first - second) > 0.00001f;
    }

    internal static bool AreEqual(double first, double second)
    {
        return Math.Abs(first - second) < 0.00001d;
    }

    internal static bool AreNotEqual(double first, double second)
    {
        return ExceedsTolerance(first, second, 0.00001d);
    }

    /// <summary>
    /// Indicates whether two double values differ by more than the specified tolerance.
    /// </summary>
    internal static bool ExceedsTolerance(double first, double second, double tolerance)
    {
        return Math.Abs(first - second) > tolerance;
    }

    /// <summary>
    /// NaN and both infinities never count as near zero, so IsNotNearZero returns true for them.
    /// The float overload below keeps the same rule.
    /// </summary>
    internal static bool IsNearZero(double value)
    {
        if (double.IsNaN(value))
        {
            return false;
        }

        if (double.IsInfinity(value))
        {
            return false;
        }

        return Math.Abs(value) < 0.00001d;
    }

    internal static bool IsNotNearZero(double value)
    {
        return !IsNearZero(value);
    }

    internal static bool IsNearZero(float value)
    {
        if (float.IsNaN(value))
        {
            return false;
        }

        if (float.IsInfinity(value))
        {
            return false;
        }

        return Math.Abs(value) < 0.00001f;
    }

    internal static bool IsNotNearZero(float value)
    {
        return !IsNearZero(value);
    }

    /// <summary>
    /// Indicates whether a value is within a specified range.
    /// </summary>
    /// <param name="value"> A value. </param>
    /// <param name="min"> The minimum value of the range. </param>
    /// <param name="max"> The maximum value of the range. </param>
    /// <returns> <see langword="true"/> if <paramref name="value"/> is in the range <paramref name="min"/> to <paramref name="max"/>, <see langword="false"/>
    /// otherwise. </returns>
    internal static bool IsInRange(int value, int min, int max)
    {
        // Both bounds are inclusive: 5 in 1..5 is true. If min is greater than max, the result is
        // always false.
        if (value < min)
        {
            return false;
        }

        return value <= max;
    }

    /// <summary>
    /// Returns the index of the first occurrence of the target in the provided input array.
    /// </summary>
    /// <param name="input"> The input array used to search the target output. </param>
    /// <param name="target"> The array to be found in the input array. </param>
    /// <param name="startIndex"> The zero-based index of the input array at which the search starts. </param>
    /// <returns> The zero-based index of the first occurrence of target in the input; -1 if the target doesn't
    /// exist in the input array. </returns>
    internal static int IndexOfSubsequence(byte[] input, byte[] target, int startIndex)
    {
        // Null or empty arrays throw instead of returning -1. So does a startIndex outside
        // 0..input.Length-1, so callers must not pass input.Length after a match at the end.
        if (SequenceUtilities.IsNullOrEmpty(input))
        {
            throw new ArgumentException("Input array cannot be NULL or empty", "input");
        }

        if (SequenceUtilities.IsNullOrEmpty(target))
        {
            throw new ArgumentException("Target array cannot be NULL or empty", "target");
        }

        if (startIndex < 0)
        {
            throw new ArgumentOutOfRangeException("startIndex", startIndex, "Start index cannot be negative");
        }

        if (startIndex >= input.Length)
        {
            throw new ArgumentOutOfRangeException("startIndex", startIndex, "Start index cannot exceed the length of the input array");
        }

        // Iterate through input array
        for (int k = startIndex; k < input.Length; k++)
        {
            // Increment input array byte
            byte currentInputByte = input[k];

            // Check the current byte matches the first character in the target array
            byte nextTargetByte = target[0];
            if (currentInputByte != nextTargetByte)
            {
                // Bytes don't match, move on to next byte
                continue;
            }

            // Check if target length is 1. If true, return index
            if (target.Length == 1)
            {
                return k;
            }

            // Find continuous match for the remainder of the target in the input array
            bool notAMatch = false;
            int j, i, matchedInputIndex;
            // matchedInputIndex counts matched bytes after the first one. The loop also stops at
            // the end of input, so a partial match at the tail falls short of target.Length.
            for (j = k + 1, i = 1, matchedInputIndex = 0; j < input.Length && i < target.Length; j++, i++)
            {
                // Increment the next input array byte
                byte nextInputByte = input[j];

                // Check if next input array byte matches next target array byte
                nextTargetByte = target[i];
                if (nextInputByte != nextTargetByte)
                {
                    // Set boolean for when they don't match
                    notAMatch = true;
                    break;
                }

                matchedInputIndex++;
            }

            // Check whether the the search is completed and if target matched the input
            if (!notAMatch && matchedInputIndex + 1 == target.Length)
            {
                return k;
            }
        }

        return -1;
    }
}
