internal interface IPixelWriter
{
    /// <summary>
    /// Takes SelneNo.Rectangle, unlike RectangleVisitor's System.Drawing rectangle.
    /// </summary>
    void SaveArgb32Pixels(SelneNo.Rectangle rectangle, int[] pixels);
}
