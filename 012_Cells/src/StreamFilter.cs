/// <summary>
/// Eleven stream filters, with None 0 and Crypt 10.
/// </summary>
internal enum StreamFilter
{
	None,
	ASCIIHexDecode,
	ASCII85Decode,
	LZWDecode,
	FlateDecode,
	RunLengthDecode,
	CCITTFaxDecode,
	JBIG2Decode,
	DCTDecode,
	JPXDecode,
	Crypt
}
