/*
 * Small factories, each returning a new instance of one IFC class on every call and keeping no
 * state. Two implement IIfcTypeProvider for IFC2X3 measure types, and six implement
 * IEntityProvider2 for IFC4 entities. Callers get the concrete type only through the provider
 * interface.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Type factories return IIfcType values rather than IIfcEntity objects.
/// </summary>
internal sealed class IfcTorqueMeasure2X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcTorqueMeasure2X3();
    }
}

internal sealed class IfcMassPerLengthMeasure2X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcMassPerLengthMeasure2X3();
    }
}

/// <summary>
/// Entity factories from here to the end create IFC4 entity classes.
/// </summary>
internal sealed class IfcPixelTextureFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPixelTexture4();
    }
}

internal sealed class IfcRelConnectsElementsFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelConnectsElements4();
    }
}

internal sealed class IfcBoundaryNodeConditionWarpingFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcBoundaryNodeConditionWarping4();
    }
}

internal sealed class IfcDistributionFlowElementFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDistributionFlowElement4();
    }
}

internal sealed class IfcProcedureTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcProcedureType4();
    }
}

internal sealed class IfcSiteFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSite4();
    }
}
