/*
 * Rasterizes an EPS image into a RasterPage. The options carry a page size computed by a helper,
 * and Rasterize renders the olm image in full; it never reads the clipping rectangle.
 */
using SelneNo.FileFormats.Eps;
using SelneNo.ImageOptions;

internal sealed class EpsRasterizer : RasterizerBase<EpsImage, EpsRasterizationOptions>
{
    protected override EpsRasterizationOptions CreateRasterizationOptions()=>
        new EpsRasterizationOptions
        {
            PageSize = __nae9fcdc1e11edade5269f8d7()
        };

    protected override RasterPage Rasterize(
        EpsRasterizationOptions rasterizationOptions,
        SelneNo.Rectangle clippingRectangle) =>
        RenderPage(olm, rasterizationOptions);

    private static RasterPage RenderPage(
        EpsImage image, VectorRasterizationOptions rasterizationOptions)
    {
        VectorRenderSettings options = new VectorRenderSettings(image, rasterizationOptions);
        PageRenderer renderer = new PageRenderer(options, image);
        ImageLoader loader = new ImageLoader(renderer)
        {
            RecoveryMode = image.RecoveryMode
        };
        // The loader must run before the image draws onto the canvas, and both must finish before
        // the renderer's Page is returned. The loader inherits the image's recovery mode.
        loader.cpnx(image.csot());
        image.__n995b9c893a5a296d7f4fb101(renderer.Canvas, image.Bounds);
        return renderer.Page;
    }
}
