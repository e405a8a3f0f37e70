/*
 * Reports how many frames an image document has. Non-TIFF formats count as one frame, and a TIFF
 * image reports the length of its frame array. A failure while reading the frames also yields one.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff;

internal abstract class ImageFrameSource : ArchiveDocumentBase<Image>
{
    private int GetTiffFrameCount()
    {
        // Any exception while inspecting the document falls back to a count of 1 instead of
        // propagating.
        try
        {
            if (GetDocument() is TiffImage)
            {
                return ((TiffImage)GetDocument()).Frames.Length;
            }

            return 1;
        }
        catch
        {
            return 1;
        }
    }

    public override int FrameCount()
    {
        if (GetDocument().FileFormat != FileFormat.Tiff)
        {
            return 1;
        }

        return GetTiffFrameCount();
    }
}
