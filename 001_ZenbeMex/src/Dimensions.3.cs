using System;

/// <summary>
/// Represents a pair of non-negative integers.
/// </summary>
internal sealed class Dimensions
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Dimensions"/> class.
    /// </summary>
    /// <param name="first">The first value.</param>
    /// <param name="second">The second value.</param>
    internal Dimensions(int first, int second)
    {
        // Zero is allowed for both values; only negatives are rejected.
        if (first < 0)
            ThrowOutOfRange(StringTable2.Lookup(-2077219790));

        if (second < 0)
            ThrowOutOfRange(StringTable2.Lookup(-2077219794));

        m_first = first;
        m_second = second;
    }

    /// <summary>
    /// Gets the first value.
    /// </summary>
    internal int GetFirst()
    {
        return m_first;
    }

    /// <summary>
    /// Gets the second value.
    /// </summary>
    internal int GetSecond()
    {
        return m_second;
    }

    /// <summary>
    /// The parameter name tells the caller which of the two arguments was negative.
    /// </summary>
    private static void ThrowOutOfRange(string paramName)
    {
        throw new ArgumentOutOfRangeException(paramName, StringTable2.Lookup(-2077219750));
    }

    private readonly int m_first;
    private readonly int m_second;
}
