/// <summary>
/// Whether a codec compresses or decompresses.
/// </summary>
internal enum CodecMode
{
    Compress,
    Decompress
}
