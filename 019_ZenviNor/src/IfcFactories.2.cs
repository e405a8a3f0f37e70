/// <summary>
/// Each class is a stateless factory whose single method returns a newly constructed instance of
/// one IFC schema class on every call, with nothing cached. IEntityProvider2 implementations return
/// IIfcEntity objects, and IIfcTypeProvider implementations return IIfcType values. The returned
/// classes come from three schema namespaces, IFC2X3, IFC4 and IFC4X3, so the schema a factory
/// serves is read from its return statement, not from its class name.
/// </summary>
internal sealed class MaterialLayerSetUsageFactory2 : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcMaterialLayerSetUsage4();
	}
}

internal sealed class RelAssociatesClassificationFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelAssociatesClassification4();
	}
}

/// <summary>
/// One of the type providers: through GetIfcType it yields a measure type, not an entity.
/// </summary>
internal sealed class EnergyMeasureTypeFactory : IIfcTypeProvider
{
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcEnergyMeasure4();
	}
}

/// <summary>
/// Serves the IFC2X3 schema, as does RelConnectsPortToElementFactory below.
/// </summary>
internal sealed class StructuralLoadLinearForceFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcStructuralLoadLinearForce2X3();
	}
}

internal sealed class RelConnectsPortToElementFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelConnectsPortToElement2X3();
	}
}

/// <summary>
/// Serves the IFC4X3 schema; the only other one here is StructuralLoadConfigurationFactory.
/// </summary>
internal sealed class FilterFactory2 : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFilter4X3();
	}
}

/// <summary>
/// Type provider for the IFC2X3 schema; the other type providers here return IFC4 types.
/// </summary>
internal sealed class SpecularHighlightSelectFactory : IIfcTypeProvider
{
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSpecularHighlightSelect2X3();
	}
}

internal sealed class TextFontSelectFactory3 : IIfcTypeProvider
{
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTextFontSelect4();
	}
}

internal sealed class PropertySetDefinitionSetFactory : IIfcTypeProvider
{
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPropertySetDefinitionSet4();
	}
}

internal sealed class CableFittingTypeFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCableFittingType4();
	}
}

internal sealed class EvaporativeCoolerTypeFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcEvaporativeCoolerType4();
	}
}

internal sealed class ProcedureFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProcedure4();
	}
}

internal sealed class StructuralLoadConfigurationFactory : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStructuralLoadConfiguration4X3();
	}
}
