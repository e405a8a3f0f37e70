namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Shape that holds a text signature on a worksheet.
    /// </summary>
    public enum CellsTextShapeType
    {
        Rectangle
    }
}
