using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Represents writer of the <see cref="CadPolyFaceMesh"/> entity
/// </summary>
internal class PolyFaceMeshEntity : EntityHandlerBase
{
    private readonly CadPolyFaceMesh mesh;

    /// <summary>
    /// Initializes a new instance of the <see cref="PolyFaceMeshEntity"/> class.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="entity">The entity.</param>
    /// <param name="data">The data.</param>
    public PolyFaceMeshEntity(BitWriter5 writer, CadPolyFaceMesh entity, DimensionData data)
        : base(writer, entity, AcDbObjectType.POLYLINE_PFACE, data)
    {
        mesh = entity;
    }

    /// <summary>
    /// Writes specific entity's data.
    /// </summary>
    protected override bool HasExtraData()
    {
        // Writes the M and N counts as small ints, then the count of vertex children as an
        // integer; readers expect this order.
        this.WriteSmallInt(mesh.MeshMVertexCount);
        this.WriteSmallInt(mesh.MeshNVertexCount);
        this.WriteInteger(this.CountVertices());
        return true;
    }

    /// <summary>
    /// Collects handle references of the child objects
    /// </summary>
    /// <param name="collection">The collection of references</param>
    public override void CollectReferences(ItemCollection12 collection)
    {
        base.CollectReferences(collection);
        foreach (var childObject in mesh.ChildObjects)
        {
            // Child handles are stored as hex strings, e.g. "1A" becomes 26; a non-hex string
            // throws FormatException.
            int handle = System.Convert.ToInt32(childObject.ObjectHandle, 16);
            HandleEntry entry = new HandleEntry();
            // Each child becomes a code-3 reference, with its index set to the number of
            // significant bytes in the handle.
            entry.SetCode(3);
            entry.SetIndex(CountSignificantBytes(handle));
            entry.SetHandle(handle);
            clix.Add(entry);
        }
    }

    public override void WriteString(string area)
    {
        this.WriteStringField(area);
    }

    /// <summary>
    /// Counts only children derived from CadVertexBase; other child objects are skipped.
    /// </summary>
    private int CountVertices()
    {
        int vertexCount = 0;
        foreach (var childObject in mesh.ChildObjects)
        {
            if (childObject is ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadVertexBase)
            {
                vertexCount++;
            }
        }

        return vertexCount;
    }
}
