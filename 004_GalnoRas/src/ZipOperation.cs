/// <summary>
/// Direction of a zip operation: compress or decompress, compress by default.
/// </summary>
[LabelAttribute2("Using java zip instead.")]
internal enum ZipOperation
{
    Compress,
    Decompress
}
