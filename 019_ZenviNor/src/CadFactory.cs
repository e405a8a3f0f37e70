/*
 * Picks the entity writer for a CAD version: a DimensionData labelled with the version's name is
 * built first, then AC1027 gets CadEntityWriter4 and every other version gets PolylineWriter, both
 * sharing the same writer and lists.
 */
using ZenviNor.FileFormats.Cad.CadConsts;

internal static class CadFactory {
    /// <summary>
    /// Creates the writer for the given version.
    /// </summary>
    public static IFlushable Create(CadAcadVersion version, BitWriter5 writer, AcDbObjectList objectList, IndexedEntityList entityList, DwgObjectList dwgObjectList) {
        var dimensionData = new DimensionData();
        dimensionData.SetLabel(version.ToString());
        if (version == CadAcadVersion.AC1027) {
            return new CadEntityWriter4(dimensionData, writer, objectList, entityList, dwgObjectList);
        } else
            return new PolylineWriter(dimensionData, writer, objectList, entityList, dwgObjectList);
    }
}
