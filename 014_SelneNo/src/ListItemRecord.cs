/*
 * Visitor whose VisitObject override ignores every object and context it receives.
 */
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;

internal sealed class ListItemRecord : OdObjectVisitor
{
	protected override void VisitObject(VectorRasterizationContext context, OdObject obj)
	{
	}
}
