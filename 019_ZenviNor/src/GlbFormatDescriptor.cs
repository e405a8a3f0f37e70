/*
 * Describes GLB support: the product edition that covers it, the single GLB file format, and the
 * loader used to probe streams.
 */
using System.Collections.Generic;

internal sealed class GlbFormatDescriptor : FormatLoaderBase
{
    public override ProductEdition[] GetSegments() => new ProductEdition[] { ProductEdition.GLB_GLTF };

    public override List<ZenviNor.FileFormat> GetFormats() => new List<ZenviNor.FileFormat>() { ZenviNor.FileFormat.GLB };

    public override IImageLoader2 GetProbe() => new GlbImageLoader2();
}
