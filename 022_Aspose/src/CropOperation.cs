/*
 * Defers a crop of a raster image: the constructor stores the image and four values, and Process
 * passes them to RasterImage.Crop in the order left, top, width, height.
 */
using Aspose.PSD;

internal sealed class CropOperation : ImageHandlerBase
{
    private readonly Aspose.PSD.RasterImage m_image;
    private readonly int m_cropLeft;
    private readonly int m_cropTop;
    private readonly int m_oldWidth;
    private readonly int m_oldHeight;

    public CropOperation(int requestId, RasterImage raster, FileFormat fileFormat, int left, int top, int oldWidth, int oldHeight)
        : base(requestId, fileFormat)
    {
        this.m_image = raster;
        this.m_cropLeft = left;
        this.m_cropTop = top;
        this.m_oldWidth = oldWidth;
        this.m_oldHeight = oldHeight;
    }

    protected override void Process()
    {
        m_image.Crop(this.m_cropLeft, this.m_cropTop, this.m_oldWidth, this.m_oldHeight);
    }
}
