/// <summary>
/// Writes arc data: the base circle writer emits its extra data first, then the start and end
/// angles are written after conversion from degrees to radians, and HasExtraData then reports true.
/// </summary>
internal sealed class ArcHandler : CircleWriter {
    private ZenviNor.FileFormats.Cad.CadObjects.CadArc arc;
    public ArcHandler(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadObjects.CadArc arc, DimensionData data) : base(writer, arc, data, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.ARC) {
        this.arc = arc;
    }
    protected override bool HasExtraData() {
        base.HasExtraData();
        WriteDouble(AngleConverter.DegreesToRadians(arc.StartAngle));
        WriteDouble(AngleConverter.DegreesToRadians(arc.EndAngle));
        return true;
    }
}
