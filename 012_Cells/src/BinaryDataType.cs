/// <summary>
/// Binary value kinds grouped in blocks: scalars 192–197, arrays 200–205, Xy 208–213, Box 224–229,
/// then 248–251.
/// </summary>
internal enum BinaryDataType
{
	AttrUbyte = 248,
	AttrUint16,
	EmbeddedData,
	EmbeddedDataByte,
	Real32 = 197,
	Real32Array = 205,
	Real32Box = 229,
	Real32Xy = 213,
	Sint16 = 195,
	Sint16Array = 203,
	Sint16Box = 227,
	Sint16Xy = 211,
	Sint32 = 196,
	Sint32Array = 204,
	Sint32Box = 228,
	Sint32Xy = 212,
	Ubyte = 192,
	UbyteArray = 200,
	UbyteBox = 224,
	UbyteXy = 208,
	Uint16 = 193,
	Uint16Array = 201,
	Uint16Box = 225,
	Uint16Xy = 209,
	Uint32 = 194,
	Uint32Array = 202,
	Uint32Box = 226,
	Uint32Xy = 210
}
