/*
 * Creates a new IFC4X3 curve style font and scaling entity per call.
 */
#pragma warning disable

internal sealed class IfcCurveStyleFontAndScaling : IEntityProvider2
{public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCurveStyleFontAndScaling4X3(); }
}
