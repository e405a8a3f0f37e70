/// <summary>
/// How hard a deflate codec compresses.
/// </summary>
internal enum CompressionLevelSetting
{
    Default,
    BestCompression
}
