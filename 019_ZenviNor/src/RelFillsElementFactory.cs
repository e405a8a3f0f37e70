/*
 * Returns a newly built IFC4X3 fills-element relationship entity per GetEntity call; the factory
 * keeps no state between calls.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// The <see cref="T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelFillsElement4X3" /> factory.
/// </summary>
internal sealed class RelFillsElementFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelFillsElement4X3();
    }
}
