/// <summary>
/// Shared lookup values.
/// </summary>
internal static class LookupTables
{
    /// <summary>
    /// Allocated as 3 rows of 14 bytes, all zero here; readonly fixes only the array reference, so
    /// its contents can still be written.
    /// </summary>
    internal static readonly byte[,] Table = new byte[3, 14];
    internal static readonly string ProviderName = StringDecryptor.GetString(-2029193020);
    internal static readonly string ProviderTag = StringDecryptor.GetString(-2029192975);
    internal static readonly int BufferSize = 256;
    internal static readonly int ChunkSize = 64;
}
