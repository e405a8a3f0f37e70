/*
 * Five small factories implement IEntityProvider2, each returning a newly constructed IFC4X3
 * entity from GetEntity. No factory holds state, so instances can be reused freely and every call
 * produces a separate object for the caller to fill.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Adding another entity type follows the same pattern of one sealed class per entity.
/// </summary>
internal sealed class RelConnectsPathElementsFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcRelConnectsPathElements4X3();
    }
}

internal sealed class FlowMeterFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcFlowMeter4X3();
    }
}

/// <summary>
/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcOrganization.htm">IFC4X3 Online Reference</a>
/// </summary>
internal sealed class OrganizationFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcOrganization4X3();
	}
}

internal sealed class DamperFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDamper4X3();
    }
}

internal sealed class VibrationIsolatorTypeFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcVibrationIsolatorType4X3();
	}
}
