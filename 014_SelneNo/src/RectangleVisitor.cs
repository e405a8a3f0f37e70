/// <summary>
/// Receives a System.Drawing rectangle, unlike IPixelWriter's SelneNo rectangle.
/// </summary>
internal delegate void RectangleVisitor(System.Drawing.Rectangle rectangle, int[] pixels);
