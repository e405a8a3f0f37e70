/*
 * Holds an image, paper settings and a background color for vector rasterization. The page size is
 * the paper settings' size converted through GeometryConverter2, and Rasterize returns the stored
 * paper settings.
 */
using SelneNo;
using SelneNo.ImageOptions;

[Tag]
internal sealed class VectorImageRasterizer : VectorRasterizerBase
{
    private Image image;
    private PaperSettings paperSettings;
    private ArgbColor backgroundColor;

    public VectorImageRasterizer(Image image, PaperSettings paperSettings, ArgbColor backgroundColor)
    {
        this.image = image;
        this.paperSettings = paperSettings;
        this.backgroundColor = backgroundColor;
    }

    protected override SizeF GetPageSize()
    {
        return GeometryConverter2.FromDrawing(this.paperSettings.GetSize());
    }

    public override PaperSettings Rasterize(VectorRasterizationOptions vectorOptions, Rectangle target, ShapeGroup2 shapes)
    {
        return this.paperSettings;
    }
}
