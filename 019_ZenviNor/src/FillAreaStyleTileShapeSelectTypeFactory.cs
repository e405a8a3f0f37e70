/// <summary>
/// Returns a new IFC2X3 fill-area-style tile shape select type instance on each call.
/// </summary>
internal sealed class FillAreaStyleTileShapeSelectTypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() { return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcFillAreaStyleTileShapeSelect2X3(); }
}
