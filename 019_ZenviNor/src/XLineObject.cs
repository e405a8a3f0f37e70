/*
 * Writes an XLINE entity. Its extra data is the first point followed by the unit direction vector,
 * and a layer handle goes out as a plain string field.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class XLineObject : EntityHandlerBase
{
    private readonly CadXLine cadXLine;

    public XLineObject(BitWriter5 streamReader, 
        CadXLine cadXLine, 
        DimensionData loadingCallback) : base(streamReader, cadXLine, AcDbObjectType.XLINE, loadingCallback)
    {
        this.cadXLine = cadXLine;
    }

    protected override bool HasExtraData()
    {
        // The first point goes before the direction; swapping these calls would exchange the two
        // vectors in the output.
        WritePoint3D(cadXLine.FirstPoint);
        WritePoint3D(cadXLine.UnitDirectionVector);
        return true;
    }

    public override void WriteString(string layerHandle)
    {
        WriteStringField(layerHandle);
    }
}
