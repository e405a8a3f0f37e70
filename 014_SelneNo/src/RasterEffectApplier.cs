using System;

internal static class RasterEffectApplier
{
    /// <summary>
    ///     Assigns the resources to the image when it is a layered image.
    /// </summary>
    /// <param name="resources">The resources.</param>
    /// <param name="rasterImage">The raster image.</param>
    /// <exception cref="System.ArgumentNullException">
    ///     resources
    ///     or
    ///     rasterImage
    /// </exception>
    public static void ApplyEffectsToImage(PsdResource[] resources, SelneNo.RasterImage rasterImage)
    {
        // Both arguments are checked before the type test, so nulls throw even for images that are
        // not PSD.
        if (resources == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312536879));
        }

        if (rasterImage == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312536866));
        }

        // Other raster image types are left unchanged, without any error. The array is passed on
        // as it is, not copied.
        if (rasterImage is PsdImage)
        {
            ((PsdImage)rasterImage).SetResources(resources);
        }
    }
}
