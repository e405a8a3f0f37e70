/*
 * Extends the surface body reader and writer with one swept-surface field, the swept entity id.
 * The id is preceded by an integer that is read and dropped, and written back as 0.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class SweptSurfaceHandler : SurfaceBodyReader {
    private CadSweptSurface sweptSurface;
    public SweptSurfaceHandler(CadSweptSurface surface, AcDbObjectType objectType, DimensionData data) : base(surface, objectType, data) {
        this.sweptSurface = surface;
    }
    public override bool HasExtendedData() {
        // If the base read fails, nothing further is read and false is passed up.
        if (!base.HasExtendedData()) {
            return false;
        }
        ReadInt();
        sweptSurface.SweptEntityId = ReadInt();
        return true;
    }
    protected override bool HasExtraData(BitWriter5 writer) {
        if (!base.HasExtraData(writer)) {
            return false;
        }
        reader.__nad87f27a3909a6a8f8c55e35(0);
        reader.__nad87f27a3909a6a8f8c55e35(sweptSurface.SweptEntityId);
        return true;
    }
}
