/*
 * Wraps a Bitmap as an IImage, and ToNativeBitmap hands back that same Bitmap instance.
 */
using System.Drawing;
using Aspose.OMR.Images;

internal sealed class NativeBitmapImage : IImage
{
    private readonly Bitmap bitmap;
    internal NativeBitmapImage(Bitmap bitmap)
    {
        this.bitmap = bitmap;
    }

    public Bitmap ToNativeBitmap()
    {
        return this.bitmap;
    }
}
