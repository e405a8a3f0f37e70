using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Default implementation of specification interface
/// </summary>
/// <remarks>
/// IFC specification 4 version interface implementation
/// </remarks>
internal sealed class LightFixtureTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4 light fixture type entity.
        return new IfcLightFixtureType4();
    }
}
