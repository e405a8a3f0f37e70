/// <summary>
/// Tags bitmap data as raw pixels (0) or compressed (1), stored as uint.
/// </summary>
enum BitmapDataType : uint
{
    BitmapDataTypePixel = 0,
    BitmapDataTypeCompressed = 1
}
