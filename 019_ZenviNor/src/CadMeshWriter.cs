/*
 * Serialises a mesh entity as a flat run of group-code attributes after the shared entity fields.
 * It writes the subclass marker, version, blend and subdivision level, then four count-prefixed
 * lists (vertices, face list items, vertex indices, crease values), followed by the sub-entity and
 * property-type lists. Every count is written from its own property rather than from the
 * enumerated collection. Each count must therefore equal the length of the list that follows for a
 * reader to find where the next group starts.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadMeshWriter : EntityWriterBase2
{
    protected override void WriteCommonFields(CadEntityBase obj, CadFileWriter writer)
    {
        CadMesh meshObject = (CadMesh)obj;

        // The base fields go first so that the subclass marker written next follows them.
        base.WriteCommonFields(obj, writer);

        writer.WriteAttribute(100, @"AcDbSubDMesh");

        writer.WriteAttribute(CadEntityAttribute.Cad071, meshObject.VersionNumber);

        writer.WriteAttribute(CadEntityAttribute.Cad072, meshObject.BlendCase);

        writer.WriteAttribute(CadEntityAttribute.Cad091, meshObject.SubdivisionLevelNumber);
        writer.WriteAttribute(CadEntityAttribute.Cad092, meshObject.VertexCount);

        Cad3DPoint pt;
        foreach (Cad3DPoint vertex in meshObject.Vertices)
        {
            pt = vertex;
            writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, pt);
        }

        writer.WriteAttribute(CadEntityAttribute.Cad093, meshObject.SizeOfFaceList);
        foreach (int itemInFaceList1 in meshObject.FaceListItems)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad090, itemInFaceList1);
        }

        writer.WriteAttribute(CadEntityAttribute.Cad094, meshObject.EdgeCount);
        foreach (int itemInFaceList2 in meshObject.VertexIndices)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad090, itemInFaceList2);
        }

        writer.WriteAttribute(CadEntityAttribute.Cad095, meshObject.EdgeCreaseCount);
        foreach (double itemInFaceList3 in meshObject.EdgeCreateValues)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad140, itemInFaceList3, false);
        }

        // Here the count uses 090 and its items 091, while the property-type list after it writes
        // its items under 090.
        writer.WriteAttribute(CadEntityAttribute.Cad090, meshObject.SubEntityCount);
        foreach (int itemInFaceList4 in meshObject.SubEntityMarkers)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad091, itemInFaceList4);
        }

        writer.WriteOptionalAttribute(CadEntityAttribute.Cad092, meshObject.OverriddenPropertyCount);
        foreach (int itemInFaceList5 in meshObject.PropertyTypes)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad090, itemInFaceList5);
        }
    }
}
