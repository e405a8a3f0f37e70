/*
 * Holds two Hzb values in readonly fields that only the constructor sets.
 */
namespace zjUa8dzwK7XfkDE7d3Y;

internal sealed class HzbPair
{
    public readonly Hzb First;

    public readonly Hzb Second;

    public HzbPair(Hzb first, Hzb second)
    {
        First = first;
        Second = second;
    }
}
