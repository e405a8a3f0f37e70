using System;

/// <summary>
/// Subtractive pseudo-random value generator.
/// </summary>
internal sealed class DeltaRangeCoder
{
    private readonly int scale;
    private readonly int[] state;
    private int index;
    private int offsetIndex;
	/// <summary>
	/// Returns the next pseudo-random value scaled to the specified number of bits.
	/// The internal sequence is modified after every request.
	/// </summary>
	/// <param name="numberOfBits">The number of bits.</param>
	/// <returns>The pseudo-random value.</returns>
	/// <exception cref="T:System.Exception">
	/// Specified size should not be greater than 23.
	/// </exception>
	public int NextRandom(int numberOfBits)
    {
        // Leaves eight bits of headroom in a 31-bit value for the multiply by scale before the
        // shift right by 8, so at most 23 bits can be requested.
        if (numberOfBits + 8 > 31)
        {
            throw new Exception(StringDecoder.DecodeString(312918620));
        }

        // Lagged subtraction over a 55-entry ring. The unchecked add of int.MinValue wraps a
        // negative difference back into range; for example, -5 becomes 2147483643.
        var num2 = state[index] - state[offsetIndex];
        if (num2 < 0)
        {
            num2 += int.MinValue;
        }

        state[index] = num2;
        index = (index + 1);
        if (index == 55)
        {
            index = 0;
        }

        offsetIndex = (offsetIndex + 1);
        if (offsetIndex == 55)
        {
            offsetIndex = 0;
        }

        // The shift left then arithmetic shift right keeps the top bits as a signed sample in
        // [-2^(n-1), 2^(n-1)). The last step recentres it; for n = 8 and scale 256 the result lies
        // in 0..255.
        num2 <<= 1;
        num2 = num2 >> (32 - numberOfBits);
        num2 *= scale;
        num2 >>= 8;
        num2 += 1 << (numberOfBits - 1);
        return num2;
    }
}
