/*
 * Factories that each return a new instance of one IFC class per call, so no instance is shared
 * between callers. Ten implement IEntityProvider2 through GetEntity, and two implement
 * IIfcTypeProvider through GetIfcType. The classes come from three schema namespaces: six from
 * IFC4, two from IFC4X3 and four from IFC2X3.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class PersonAndOrganizationFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPersonAndOrganization4();
    }
}

internal sealed class SystemFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcSystem4();
    }
}

internal sealed class StackTerminalFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStackTerminal4();
    }
}

internal sealed class StairFlightFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcStairFlight4();
    }
}

internal sealed class RelAssociatesConstraintFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelAssociatesConstraint4();
    }
}

internal sealed class RelAssociatesApprovalFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelAssociatesApproval4();
    }
}

/// <summary>
/// Returns the IFC4X3 IfcRelAssignsToGroupByFactor entity.
/// </summary>
internal sealed class RelAssignsToGroupFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelAssignsToGroupByFactor4X3();
    }
}

internal sealed class TelecomAddressFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTelecomAddress4X3();
    }
}

/// <summary>
/// One of the two type providers; like EnergyMeasureTypeFactory2 below, it builds its value from
/// the IFC2X3 types namespace rather than an entities namespace.
/// </summary>
internal sealed class HourInDayTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcHourInDay2X3();
    }
}

internal sealed class RelConnectsStructuralMemberFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelConnectsStructuralMember2X3();
    }
}

internal sealed class EnergyMeasureTypeFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcEnergyMeasure2X3();
    }
}

/// <summary>
/// Last of the IFC2X3 entity factories; each call builds a new IfcTextureMap2X3.
/// </summary>
internal sealed class TextureMapFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcTextureMap2X3();
    }
}
