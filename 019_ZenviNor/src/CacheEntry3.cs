/// <summary>
/// Struct holding a ulong key, jagged byte blocks and an int count.
/// </summary>
struct CacheEntry3
{
    internal ulong Key;
    internal byte[][] Blocks;
    internal int Count;
}
