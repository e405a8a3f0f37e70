/*
 * Describes glTF support to the format-loading layer: one product edition, one file format, and a
 * GLB image loader used as the probe. Each call returns a new list, array or loader.
 */
using System.Collections.Generic;

internal sealed class GltfFormatInfo : FormatLoaderBase
{
    public override ProductEdition[] GetSegments()
    {
        return new ProductEdition[] { ProductEdition.GLB_GLTF };
    }

    public override List<ZenviNor.FileFormat> GetFormats()
    {
        return new List<ZenviNor.FileFormat> { ZenviNor.FileFormat.GLTF };
    }

    public override IImageLoader2 GetProbe()
    {
        return new GlbImageLoader();
    }
}
