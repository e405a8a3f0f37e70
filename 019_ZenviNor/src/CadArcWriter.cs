/*
 * Writes an arc's extra data: once the base class has written its part, the arc's start and end
 * angles are converted from degrees to radians and written as doubles.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class CadArcWriter : NamedControl
{

    #region Fields

    private readonly CadArc cadArc;

    #endregion

    public CadArcWriter(BitWriter5 reader, CadArc cadArc, DimensionData bag) : 
        base(reader, cadArc, bag, AcDbObjectType.ARC)
    {
        this.cadArc = cadArc;
    }

    #region Protected methods
    protected override bool HasExtraData()
    {
        base.HasExtraData();
        // The start angle is written before the end angle, and the method always returns true.
        WriteDouble(AngleConverter.DegreesToRadians(cadArc.StartAngle));
        WriteDouble(AngleConverter.DegreesToRadians(cadArc.EndAngle));

        return true;
    }
    #endregion
}
