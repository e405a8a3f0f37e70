using System;
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;

/// <summary>
/// Adds images to the document image table and tracks already added ones
/// </summary>
internal static class ImageTable
{
    /// <summary>
    /// Adds image to document image table
    /// </summary>
    /// <param name="image">Source image</param>
    /// <returns>Image index.</returns>
    internal static int AddImage(byte[] image, bool forceAddNew, vUy imageInfo, PUd context)
    {
        // The key is built from the image bytes, so identical pictures map to the same table entry
        // regardless of where they come from.
        Bg key = nE.B(image);
        aUd tableEntry;
        int index = context.t[key];
        if (!forceAddNew && !Fg.i(index))
        {
            // Get existing image
            context.v.fUdiFd(index).B++;
        }
        else
        {
            // Add new image
            Nf blipType = c7.c(image);
            pUd newImage;
            switch (blipType)
            {
                // Metafile images
                case Nf.Emf:
                case Nf.Wmf:
                case Nf.Pict:
                    {
                        newImage = new rUd(key, image);
                        break;
                    }

                // Bitmap images
                case Nf.Jpeg:
                case Nf.Png:
                case Nf.Dib:
                    {
                        newImage = new yUd(key, image, imageInfo);
                        break;
                    }

                default:
                    throw new System.InvalidOperationException(YFP.O(-746328980));
            }

            tableEntry = new aUd();

            tableEntry.m().N((int)newImage.t());
            // Pict is stored as 3 here while every other type keeps its own numeric value.
            tableEntry.d = (newImage.t() != ImageType.Pict)
                               ? (int)newImage.t()
                               : 3;

            tableEntry.v = (int) newImage.t();
            tableEntry.c = newImage.c().n();

            // New entries start with a reference count of 1; reuse increments it above.
            tableEntry.t = 0xFF;
            tableEntry.B = 0x1;

            tableEntry.V(context.v is gUU);
            tableEntry.X(newImage);

            // When forced and the key already has an index, the new entry is appended but the
            // lookup keeps pointing at the earlier one, and the returned index is the new entry's.
            bool isNewKey = Fg.i(index);
            index = context.v.fUdiFv(tableEntry);
            if (isNewKey)
            {
                context.t.T(key, index);
            }
        }

        return index;
    }
}
