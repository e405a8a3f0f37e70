using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Each call yields a fresh IFC2X3 derived unit entity.
/// </summary>
internal sealed class DerivedUnitFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDerivedUnit2X3();
    }
}
