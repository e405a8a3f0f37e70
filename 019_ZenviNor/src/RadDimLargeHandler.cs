/*
 * Reads the dimension-specific data of a large radial dimension context: the base class handles
 * the shared parts, and LoadValues fills the stored context data's three points from the dimension
 * reader.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;

internal class RadDimLargeHandler : DimensionContextBase
{
    private readonly CadAcDbRadDimLrgObjectContextData acDbRadDimLrgObjectContextData;

    public RadDimLargeHandler(CadAcDbRadDimLrgObjectContextData contextData, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType type, DimensionData reader) : base(contextData, type, reader)
    {
        this.acDbRadDimLrgObjectContextData = contextData;
    }

    protected override void LoadValues()
    {
        // The three points are read in this fixed order, so reordering the calls would put stream
        // values into the wrong points.
        Read3DPointInto(this.acDbRadDimLrgObjectContextData.DimensionPoint);
        Read3DPointInto(this.acDbRadDimLrgObjectContextData.ChordPoint);
        Read3DPointInto(this.acDbRadDimLrgObjectContextData.LeaderPoint);
    }
}
