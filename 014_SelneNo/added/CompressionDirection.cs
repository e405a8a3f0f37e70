/// <summary>
/// Whether a compression stream compresses or decompresses.
/// </summary>
internal enum CompressionDirection
{
    Compress,
    Decompress
}
