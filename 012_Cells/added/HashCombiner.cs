// Folds one more value into a hash code.
internal static class HashCombiner
{
    internal static int Combine2(int hash, object value)
    {
        return unchecked(hash * 31 + (value == null ? 0 : value.GetHashCode()));
    }
}
