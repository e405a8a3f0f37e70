/// <summary>
/// Four compression kinds, with None as 0 and Flate as 3.
/// </summary>
internal enum CompressionType2
{
	None,
	Rle,
	Lzw,
	Flate
}
