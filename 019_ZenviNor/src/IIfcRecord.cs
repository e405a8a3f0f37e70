/*
 * IFC curve entity giving its owner curve, its inverse and related select collections, and a
 * resolved flag.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal interface IIfcRecord : ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    ICurve GetOwner();
    IfcCollection<IIfcSelect> GetInverseRefs();
    IfcCollection<IIfcSelect> GetRelatedItems();
    bool IsResolved();
}
