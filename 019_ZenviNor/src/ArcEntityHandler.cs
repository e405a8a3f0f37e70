/*
 * Adds an arc's start and end angles after the base entity data, read as radians into CadArc's
 * degrees and written back as radians.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class ArcEntityHandler : SessionBridge
{
    private CadArc arc;

    public ArcEntityHandler(CadArc a, AcDbObjectType b, DimensionData c) : base(a, b, c)
    {
        this.arc = a;
    }

    public override bool HasExtendedData()
    {
        base.HasExtendedData();
        // The start angle comes before the end angle here and in HasExtraData, and both methods
        // must keep that order.
        this.arc.StartAngle = AngleConverter.RadiansToDegrees(this.ReadDoubleField());
        this.arc.EndAngle = AngleConverter.RadiansToDegrees(this.ReadDoubleField());
        return true;
    }

    protected override bool HasExtraData(BitWriter5 a)
    {
        base.HasExtraData(a);
        this.reader.WriteDouble(AngleConverter.DegreesToRadians(this.arc.StartAngle));
        this.reader.WriteDouble(AngleConverter.DegreesToRadians(this.arc.EndAngle));
        return true;
    }

    protected override void OnEntityAssigned(CadEntityBase a)
    {
        // Keeps arc pointing at the newly assigned entity for later reads and writes.
        base.OnEntityAssigned(a);
        this.arc = (CadArc)a;
    }
}
