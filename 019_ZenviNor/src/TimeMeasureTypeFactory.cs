/*
 * Creates a new IFC4 time measure type instance on each call.
 */
#pragma warning disable

internal sealed class TimeMeasureTypeFactory : IIfcTypeProvider
{public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() { return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTimeMeasure4(); }
}
