/*
 * Renders an image using a System.Drawing bitmap and its Graphics surface.
 */
using Aspose.PSD;

internal interface IGraphicsRenderer {
    void Render(Image image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics);
}
