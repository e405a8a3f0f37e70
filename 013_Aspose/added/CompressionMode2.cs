/// <summary>
/// How hard a compressor works.
/// </summary>
internal enum CompressionMode2
{
    None,
    Fast,
    HighSpeed,
}
