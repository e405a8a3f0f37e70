using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Default implementation of specification interface
/// </summary>
/// <remarks>
/// IFC specification 4x3 version interface implementation
/// </remarks>
internal sealed class WorkTimeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4x3 work time entity.
        return new IfcWorkTime4X3();
    }
}
