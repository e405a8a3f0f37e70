/// <summary>
/// Small factories that each return a new IFC type or entity instance on every call.
/// IIfcTypeProvider classes build types and IEntityProvider2 classes build entities, spread across
/// the IFC4, IFC2X3 and IFC4X3 schema namespaces.
/// </summary>
internal sealed class LayeredItemFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLayeredItem4();
    }
}

/// <summary>
/// Produces an IFC4 entity. ProjectionCurveFactory and SubContractResourceFactory below target
/// IFC2X3 instead.
/// </summary>
internal sealed class OpenShellFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcOpenShell4();
    }
}

internal sealed class ProjectionCurveFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProjectionCurve2X3();
    }
}

internal sealed class SubContractResourceFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSubContractResource2X3();
    }
}

/// <summary>
/// Unlike the entity factories around it, this one implements IIfcTypeProvider and yields an IFC4X3
/// type.
/// </summary>
internal sealed class Axis2PlacementFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcAxis2Placement4X3();
    }
}

internal sealed class MaterialProfileSetUsageFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialProfileSetUsage4X3();
    }
}

internal sealed class MedicalDeviceTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMedicalDeviceType4X3();
    }
}
