/*
 * Draws an image object's bitmap bytes, read through a memory stream, over the context's bounds;
 * other object types and objects without a bitmap draw nothing.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdImageObjectHandler : OdObjectVisitor
{
    protected override void VisitObject(VectorRasterizationContext context, OdObject odObject)
    {
        OdImageObject odImageObject = odObject as OdImageObject;
        if (odImageObject == null)
            return;
        if (odImageObject.Bitmap != null)
            context.GetRasterizer().DrawImage(new RectangleF(context.GetBounds().Location, context.GetBounds().Size), new MemoryStream(odImageObject.Bitmap));
    }
}
