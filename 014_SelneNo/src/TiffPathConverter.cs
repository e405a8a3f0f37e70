/*
 * Converts each path resource of a TIFF frame into a RawDataBlock, keeping their order.
 * PathResourceCodec first encodes each PathResource into a ResourceBlock, and that block's
 * payload, id and name are copied into the new block. A frame with no paths yields an empty array,
 * and a null frame throws ArgumentNullException.
 */
using System;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.PathResources;

internal static class TiffPathConverter
{
    public static PsdResource[] ConvertPaths(TiffFrame frame)
    {
        if (frame == null)
        {
            throw new ArgumentNullException("frame");
        }

        var imageClipPaths = new PsdResource[frame.PathResources.Count];
        for (var i = 0; i < imageClipPaths.Length; ++i)
        {
            imageClipPaths[i] = ConvertPath(frame.PathResources[i]);
        }

        return imageClipPaths;
    }

    private static PsdResource ConvertPath(PathResource pathResource)
    {
        return ConvertPath(PathResourceCodec.ToBlockRecord(pathResource));
    }

    private static PsdResource ConvertPath(ResourceBlock block)
    {
        var dependantClipPath = new RawDataBlock(block.GetPayload());
        dependantClipPath.SetId(block.GetResourceId());
        dependantClipPath.SetName(block.GetResourceName());
        return dependantClipPath;
    }
}
