/*
 * Each GetEntity call returns a new IfcAdvancedFace4 entity.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcAdvancedFace4Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcAdvancedFace4();
    }
}
