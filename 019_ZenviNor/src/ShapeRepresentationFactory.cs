/*
 * Supplies a new IFC4 shape representation entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class ShapeRepresentationFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcShapeRepresentation4(); }
}
