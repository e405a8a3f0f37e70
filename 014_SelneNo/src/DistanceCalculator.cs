/// <summary>
/// Looks up a cached double for a pair of integers, keyed by DctBasisKey.
/// </summary>
internal sealed class DistanceCalculator : ValueTypeCache
{
    public double CalculateDistance(int first, int second)
    {
        DctBasisKey key = new DctBasisKey(first, second);
        return (double)this.ResolveValue(key);
    }
}
