/// <summary>
/// Weighted sampler that adds a byte cache with one entry per key.
/// </summary>
internal sealed class WeightedLookup : WeightedSampler {
    private readonly byte[] cache;
    public WeightedLookup(ushort[] keys, double[] weights) : base(keys, weights) {
        cache = new byte[keys.Length];
    }
}
