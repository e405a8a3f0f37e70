/*
 * Turns a System.Drawing.Image into an ImageSource2. A Bitmap is resolved from what its d()
 * returns. A Metafile is converted with the given resolution values and then resolved again. Any
 * other image type throws.
 */
using System;

internal static class ImageResolver
{
    public static ImageSource2 ResolveImage(System.Drawing.Image image, float horizontal, float vertical)
    {
        System.Drawing.Bitmap bitmap = image as System.Drawing.Bitmap;
        if ((object)bitmap != null)
        {
            // When the bitmap's d() yields an ImageWrapper2, that wrapper's own d() result is
            // returned instead.
            if (bitmap.d() is ImageWrapper2)
            {
                return (bitmap.d() as ImageWrapper2).d();
            }
            return bitmap.d();
        }
        System.Drawing.Imaging.Metafile metafile = image as System.Drawing.Imaging.Metafile;
        if ((object)metafile != null)
        {
            // The converted image goes back through this method with the same arguments, so its
            // type is handled by the branches above.
            return ResolveImage(metafile.d(horizontal, vertical), horizontal, vertical);
        }
        throw new System.NotImplementedException(DiagnosticLog.d(ResourceCache.Lookup(596872467)));
    }
}
