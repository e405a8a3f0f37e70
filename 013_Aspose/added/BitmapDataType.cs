/// <summary>
/// How bitmap data is stored in a metafile image object, with the value it has in the record.
/// </summary>
internal enum BitmapDataType
{
    BitmapDataTypePixel = 0,
    BitmapDataTypeCompressed = 1,
}
