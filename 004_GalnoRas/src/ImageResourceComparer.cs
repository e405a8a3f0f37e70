/*
 * Compares IImage values structurally. Gradients defer to their own Equals. Raster images compare
 * length, dimensions and type before comparing byte content. Vector images compare metadata only.
 * Objects of different runtime types are never equal.
 */
using System.Collections.Generic;
using GalnoRas.Editor.HtmlCss.Resources.Images;
using GalnoRas.Editor.HtmlCss.Resources.Images.Raster;
using GalnoRas.Editor.HtmlCss.Resources.Images.Vector;

internal sealed class ImageResourceComparer : IEqualityComparer<IImage>
{
    internal static bool AreImagesEqual(IImage first, IImage second)
    {
        if (ReferenceEquals(first, second))
            return true;
        if (first == null)
            return false;
        if (second == null)
            return false;
        // Because the runtime types must match exactly, the casts to the second object's type
        // below cannot fail.
        if (first.GetType() != second.GetType())
            return false;

        LinearGradient linear = first as LinearGradient;
        if (linear != null)
            return linear.Equals((LinearGradient)second);

        RadialGradientImage radial = first as RadialGradientImage;
        if (radial != null)
            return radial.Equals((RadialGradientImage)second);

        RasterImageResourceBase raster = first as RasterImageResourceBase;
        if (raster != null)
        {
            RasterImageResourceBase otherRaster = (RasterImageResourceBase)second;
            // Disposed images are never equal to anything, unless both arguments are the same
            // reference, which the check at the top has already accepted.
            if (raster.IsDisposed != otherRaster.IsDisposed || raster.IsDisposed || otherRaster.IsDisposed)
                return false;
            // The cheap length and dimension checks run before the stream comparison, which reads
            // both images' byte content.
            if (raster.Length != otherRaster.Length)
                return false;
            if (raster.LinearDimensions != otherRaster.LinearDimensions)
                return false;
            if (raster.Type == otherRaster.Type)
                return StreamUtilities.AreStreamsEqual(raster.ByteContent, otherRaster.ByteContent, true);
            return false;
        }

        VectorImageResourceBase vector = first as VectorImageResourceBase;
        if (vector == null)
            return false;

        // Vector images are matched by aspect ratio, dimensions and type only; their content is
        // not read.
        VectorImageResourceBase otherVector = (VectorImageResourceBase)second;
        if (vector.IsDisposed != otherVector.IsDisposed || vector.IsDisposed || otherVector.IsDisposed)
            return false;
        if (vector.AspectRatio != otherVector.AspectRatio)
            return false;
        if (vector.LinearDimensions != otherVector.LinearDimensions)
            return false;
        return vector.Type == otherVector.Type;
    }

    public bool Equals(IImage first, IImage second)
    {
        return AreImagesEqual(first, second);
    }

    /// <summary>
    /// Passing a null image throws NullReferenceException here, even though AreImagesEqual accepts
    /// nulls.
    /// </summary>
    public int GetHashCode(IImage image)
    {
        return image.GetHashCode();
    }
}
