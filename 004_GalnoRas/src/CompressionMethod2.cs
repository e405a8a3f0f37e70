/// <summary>
/// Compression methods.
/// </summary>
internal enum CompressionMethod2
{
    /// <summary>
    /// Values are explicit. 8 is the Deflate method code used in ZIP and GZIP headers.
    /// </summary>
    None = 0,
    Deflate = 8
}
