/// <summary>
/// Tells whether bitmap data is stored as raw pixels or compressed; raw pixels is the default value
/// zero.
/// </summary>
internal enum BitmapDataType2 {

	BitmapDataTypePixel,

	BitmapDataTypeCompressed
}
