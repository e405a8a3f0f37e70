/*
 * Assigns a resource block array to an image, throwing ArgumentNullException for either null
 * argument; only a PsdImage receives the array, and other raster images are left unchanged.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal static class PsdResourceHelper
{
    public static void SetImageResources(ResourceBlock[] resources, RasterImage image)
    {
        if (resources == null)
        {
            throw new ArgumentNullException("resources");
        }

        if (image == null)
        {
            throw new ArgumentNullException("image");
        }

        if (image is PsdImage)
        {
            ((PsdImage)image).ImageResources = resources;
        }
    }
}
