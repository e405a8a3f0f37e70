/// <summary>
/// Builds a Pair8 from two values, inferring both type arguments from them.
/// </summary>
internal static class PairFactory
{
    public static Pair8<TFirst, TSecond> MakePair<TFirst, TSecond>(TFirst first, TSecond second)
    {
        return new Pair8<TFirst, TSecond>(first, second);
    }
}
