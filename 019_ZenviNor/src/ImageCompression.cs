/// <summary>
/// Specifies how a TIFF image is to be compressed.
/// </summary>
internal enum ImageCompression
{
	/// <summary>
	/// No compression.
	/// </summary>
	None = 1,
	/// <summary>
	/// Run Length encoding.
	/// </summary>
	Rle = 2,
	/// <summary>
	/// LZW compression.
	/// </summary>
	Lzw = 5,
	/// <summary>
	/// T.4 compression.
	/// </summary>
	Ccitt3 = 3,
	/// <summary>
	/// T.6 compression
	/// </summary>
	Ccitt4 = 4,
	/// <summary>
	/// JPEG compression.
	/// </summary>
	Jpeg = 6,
	/// <summary>
	/// PackBits compression.
	/// </summary>
	PackBits = 32773
}
