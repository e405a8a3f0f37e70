using SelneNo;
using SelneNo.FileFormats.Wmf.Consts;

/// <summary>
/// Draws a source raster into a target layer. The target and the window size are fixed at
/// construction, because both setters are private. Subclasses reach them only through GetCanvas and
/// GetSize.
/// </summary>
[Tag]
internal abstract class RasterDrawer
{
    private PsdLayer canvas;

    /// <summary>
    /// Size of rasterizer window
    /// </summary>
    private Size size;

    /// <summary>
    /// Initializes a new instance of the <see cref="RasterDrawer"/> class. 
    /// Rasterizer base class.
    /// </summary>
    /// <param name="matrix">The drawing target.</param>
    /// <param name="winSize">Size of rasterizer window</param>
    protected RasterDrawer(PsdLayer matrix, Size winSize)
    {
        SetSize(winSize);
        SetCanvas(matrix);
    }

    protected PsdLayer GetCanvas() => this.canvas;

    private void SetCanvas(PsdLayer matrix) => this.canvas = matrix;

    protected Size GetSize() => this.size;

    private void SetSize(Size size) => this.size = size;

    public abstract void DrawImage(Rectangle destRect, RasterImage sourceImage, Point srcPoint, Point dstPoint);
}
