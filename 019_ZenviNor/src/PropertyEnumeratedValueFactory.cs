using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Each call yields a fresh IFC4 enumerated property value.
/// </summary>
internal sealed class PropertyEnumeratedValueFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPropertyEnumeratedValue4();
    }
}
