/// <summary>
/// Draws onto a Graphics, exposes its StampLine, and builds an outline GraphicsPath for a
/// Rectangle.
/// </summary>
internal interface IStampRenderer
{
    void Draw(System.Drawing.Graphics p0);

    GalnoRas.Signature.Domain.StampLine Stamp();

    System.Drawing.Drawing2D.GraphicsPath OutlinePath(System.Drawing.Rectangle p0);
}
