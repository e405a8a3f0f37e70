/*
 * Creates a new IFC4X3 presentation layer with style entity per call.
 */
#pragma warning disable

internal sealed class IfcPresentationLayerWithStyle : IEntityProvider2
{public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPresentationLayerWithStyle4X3(); }
}
