/// <summary>
/// Each of the four small providers returns a new instance of one IFC entity class on every call,
/// taken from the IFC4, IFC2X3 or IFC4X3 schema namespace.
/// </summary>
internal sealed class IfcTask : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTask4();
    }
}

internal sealed class IfcElectricTimeControlType : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcElectricTimeControlType4();
    }
}

internal sealed class IfcReinforcingBar : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        // This provider is the only one here that yields an IFC2X3 schema class.
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcReinforcingBar2X3();
    }
}

internal sealed class IfcPropertyEnumeration : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPropertyEnumeration4X3();
    }
}
