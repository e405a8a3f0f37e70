/*
 * Binds the generic rasterizer base to EmptyVectorImage, returning a new default
 * VectorRasterizationOptions on each request.
 */
using SelneNo.ImageOptions;

internal sealed class VectorRasterizationAdapter : VectorRasterizerBase2<EmptyVectorImage, VectorRasterizationOptions>
{
    protected override VectorRasterizationOptions CreateDefaultOptions()
    {
        return new VectorRasterizationOptions();
    }
}
