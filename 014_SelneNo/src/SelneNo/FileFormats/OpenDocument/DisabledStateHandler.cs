/*
 * Visits an object by clearing the context's cropped flag, ignoring the object itself.
 */
namespace SelneNo.FileFormats.OpenDocument
{
    internal sealed class DisabledStateHandler : OdObjectVisitor
    {
        protected override void VisitObject(VectorRasterizationContext context, OdObject obj)
        {
            context.SetCropped(false);
        }
    }
}
