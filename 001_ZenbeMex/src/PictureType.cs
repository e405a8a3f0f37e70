/// <summary>
/// Values are sparse, not sequential, so casting an unlisted number yields an unnamed value.
/// </summary>
internal enum PictureType
{
    Nil = 0,
    Metafile8 = 8,
    ShapeFileNoData = 94,
    Bitmap = 99,
    Shape = 100,
    ShapeFile = 102,
}
