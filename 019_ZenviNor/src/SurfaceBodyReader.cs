/// <summary>
/// Reads the extra data of an ACIS plane surface. After the base data reads successfully, three
/// shorts follow in order: modeler format version, U isoline count and V isoline count. When the
/// base read fails, nothing further is read.
/// </summary>
internal class SurfaceBodyReader : AcisDataObject
{
    public SurfaceBodyReader(ZenviNor.FileFormats.Cad.CadObjects.CadPlaneSurface surface, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objectType, DimensionData dimensionData) : base(surface, objectType, dimensionData)
    {
        planeSurface = surface;
    }

    private ZenviNor.FileFormats.Cad.CadObjects.CadPlaneSurface planeSurface;

    public override bool HasExtendedData()
    {
        if (!base.HasExtendedData()) return false;
        planeSurface.ModelerFormatVersion = ReadShort();
        planeSurface.CountIsolinesU = ReadShort();
        planeSurface.CountIsolinesV = ReadShort();
        return true;
    }
}
