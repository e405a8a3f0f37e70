/*
 * A content component built straight from a source slice, adding nothing to its base.
 */
using GalnoRas.Viewer;

internal sealed class ImagePageProvider : ContentComponentBase
{
    public ImagePageProvider(StringSlice source) : base(source)
    {
    }
}
