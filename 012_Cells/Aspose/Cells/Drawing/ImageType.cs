namespace Aspose.Cells.Drawing
{
    /// <summary>
    /// Image formats of rendered sheets; values as in GridDesktop.Data.GridImageType.
    /// </summary>
    public enum ImageType
    {
        Jpeg = 5,
        Png = 6,
    }
}
