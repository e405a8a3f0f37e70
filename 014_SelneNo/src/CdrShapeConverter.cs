/*
 * Builds a clip path for CDR objects that are rectangles by turning their corners into a
 * GarmenixPath through CdrPathBuilder. Any other object yields null, and ending an object does
 * nothing.
 */
using SelneNo.FileFormats.Cdr.Objects;
using GarmenixPath = Aspose.Rendering.GarmenixPath;

internal sealed class CdrShapeConverter : CdrClipPathBase
{
    public CdrShapeConverter() : base () { }

    internal override void EndObject(CdrRasterizer thisPtr, CdrObject objectPtr)
    {
    }

    protected override GarmenixPath CreateClipPath(CdrObject objectPtr, CdrRasterizer thisPtr)
    {
        CdrRectangle rectangle = objectPtr as CdrRectangle;
        if (rectangle == null)
        {
            return null;
        }

        return CdrPathBuilder.GetGarmenixPathFromCorners(rectangle);
    }
}
