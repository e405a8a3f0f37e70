/// <summary>
/// Four compression methods, with Uncompressed as value 0.
/// </summary>
internal enum CompressionMethod
{
	Uncompressed,
	Zip,
	ZLib,
	BZip2
}
