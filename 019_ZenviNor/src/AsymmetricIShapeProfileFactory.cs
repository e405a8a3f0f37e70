/*
 * Supplies a new, empty IFC4X3 asymmetric I-shape profile entity each time GetEntity is called,
 * keeping no state between calls.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// The <see cref="T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAsymmetricIShapeProfileDef4X3" /> factory.
/// </summary>
internal sealed class AsymmetricIShapeProfileFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcAsymmetricIShapeProfileDef4X3();
    }
}
