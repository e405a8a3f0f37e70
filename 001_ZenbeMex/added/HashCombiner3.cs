/// <summary>
/// Combines the hash codes of several values into one.
/// </summary>
internal struct HashCombiner3
{
    private int hash;

    internal void Add<T>(T value)
    {
        hash = Mix(hash, value == null ? 0 : value.GetHashCode());
    }

    internal int ToHashCode()
    {
        return hash;
    }

    private static int Mix(int hash, int next)
    {
        return unchecked(hash * 31 + next);
    }

    internal static int Combine<T1, T2>(T1 first, T2 second)
    {
        HashCombiner3 combiner = new HashCombiner3();
        combiner.Add(first);
        combiner.Add(second);
        return combiner.ToHashCode();
    }

    internal static int Combine<T1, T2, T3>(T1 first, T2 second, T3 third)
    {
        HashCombiner3 combiner = new HashCombiner3();
        combiner.Add(first);
        combiner.Add(second);
        combiner.Add(third);
        return combiner.ToHashCode();
    }
}
