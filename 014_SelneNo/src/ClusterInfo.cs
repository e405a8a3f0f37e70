/// <summary>
/// Pairs an array of indices with a long length describing one cluster.
/// </summary>
internal struct ClusterInfo
{
    public int[] Indices;
    public long Length;
}
