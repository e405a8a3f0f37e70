/*
 * Creates a new IFC4 unit type instance on each call.
 */
#pragma warning disable

internal sealed class UnitTypeFactory : IIfcTypeProvider
{public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() { return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcUnit4(); }
}
