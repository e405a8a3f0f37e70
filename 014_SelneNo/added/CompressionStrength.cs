/// <summary>
/// How hard a zlib stream compresses; the numbers are the zlib levels it is cast from.
/// </summary>
internal enum CompressionStrength
{
    Default = 6,
    BestCompression = 9
}
