/// <summary>
/// The kind of image data in a metafile image object, with the value it has in the record.
/// </summary>
internal enum ImageDataType
{
    ImageDataTypeUnknown = 0,
    ImageDataTypeBitmap = 1,
    ImageDataTypeMetafile = 2,
}
