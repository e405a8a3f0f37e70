/// <summary>
/// Writes a polygon-mesh polyline entity. After the base references, CollectReferences adds one
/// handle entry with code 3 for each child object, in child order.
/// </summary>
internal sealed class PolygonMeshReader : EntityHandlerBase {
    private readonly ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolygonMesh mesh;
    public PolygonMeshReader(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolygonMesh mesh, DimensionData data) : base(writer, mesh, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.POLYLINE_MESH, data) {
        this.mesh = mesh;
    }
    public override void CollectReferences(ItemCollection12 items) {
        base.CollectReferences(items);
        foreach (ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase child in mesh.ChildObjects) {
            // Parses the hexadecimal handle text; non-hex text makes Convert.ToInt32 throw
            // FormatException.
            int handle = System.Convert.ToInt32(child.ObjectHandle, 16);
            HandleEntry entry = new HandleEntry();
            entry.SetCode(3);
            // The index is the number of significant bytes in the handle.
            entry.SetIndex(CountSignificantBytes(handle));
            entry.SetHandle(handle);
            HandleReferences.Add(entry);
        }
    }
}
