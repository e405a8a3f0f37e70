/// <summary>
/// Bitmap compression codes: 0 to 5 in sequence, then the Cmyk variants at 11, 12 and 13.
/// </summary>
internal enum BitmapCompression2 : uint
{
	BI_RGB,
	Rle8,
	Rle4,
	BI_BITFIELDS,
	BI_JPEG,
	BI_PNG,
	Cmyk = 11u,
	CmykRle8,
	CmykRle4
}
