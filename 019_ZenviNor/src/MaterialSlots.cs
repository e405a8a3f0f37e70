/*
 * Value type bundling a material with up to three render-settings slots. The constructors fill
 * Primary, then Overlay, then Detail in argument order, so slots beyond the arguments given are
 * left null.
 */
using ZenviNor.FileFormats.GLB;

internal struct MaterialSlots
{
    internal IRenderSettings Primary;

    internal IRenderSettings Overlay;

    internal IRenderSettings Detail;

    internal Material Material;

    internal MaterialSlots(IRenderSettings originalPoints, Material material)
    {
        Primary = originalPoints;
        // A struct constructor must assign every field, hence the explicit nulls.
        Overlay = null;
        Detail = null;
        Material = material;
    }
    internal MaterialSlots(IRenderSettings originalPoints, IRenderSettings textureCoords, Material material)
    {
        Primary = originalPoints;
        Overlay = textureCoords;
        Detail = null;
        Material = material;
    }
    internal MaterialSlots(IRenderSettings originalPoints, IRenderSettings textureCoords, IRenderSettings normalCoords, Material material)
    {
        Primary = originalPoints;
        Overlay = textureCoords;
        Detail = normalCoords;
        Material = material;
    }
}
