/// <summary>
/// Adds CAD entity attribute output on top of the base writer's common fields, and writes a
/// vertex's attributes in a fixed order. That order is X and Y, an optional Z, then widths, bulge,
/// flags, tangent direction, four mesh indices and an id. Each attribute after Z is written only
/// when it differs from its "unset" sentinel: NaN for doubles, short.MinValue for shorts,
/// int.MinValue for the id.
/// </summary>
abstract class CadEntityWriterBase : EntityWriterBase2
{
    protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase a, CadFileWriter b)
    {
        // Base fields go out first, so the group 100 marker below always follows them.
        base.WriteCommonFields(a, b);

        // Face records are the one vertex kind that gets no extra group 100 marker here.
        if (!(a is ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadFaceRecord))
        {
            b.WriteAttribute(100, ResourceStrings2.GetString(-923318513));
        }
    }

    /// <summary>
    /// The string parameter is never read in this method.
    /// </summary>
    internal void WriteVertex(ZenviNor.FileFormats.Cad.CadObjects.Vertices.CadVertexBase a, CadFileWriter b, string c)
    {
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, a.LocationPoint.X, false);
        b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, a.LocationPoint.Y, false);
        // Z goes through the optional writer, so a point with no Z contributes nothing for Cad030.
        b.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad030, a.LocationPoint.GetOptionalZ());

        // NaN marks an unset width, bulge or tangent; a legitimate zero is still written.
        if (!double.IsNaN(a.StartWidth))
        {
            b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, a.StartWidth, false);
        }

        if (!double.IsNaN(a.EndWidth))
        {
            b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad041, a.EndWidth, false);
        }

        if (!double.IsNaN(a.Bulge))
        {
            b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad042, a.Bulge, false);
        }

        // short.MinValue is the "absent" value for flags and mesh indices, so that exact value can
        // never be written for them.
        if (a.Flags != short.MinValue)
        {
            b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, a.Flags);
        }

        if (!double.IsNaN(a.CurveFitTangentDirection))
        {
            b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad050, a.CurveFitTangentDirection, false);
        }

        if (a.MeshVertexIndex1 != short.MinValue)
        {
            b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad071, a.MeshVertexIndex1);
        }

        if (a.MeshVertexIndex2 != short.MinValue)
        {
            b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad072, a.MeshVertexIndex2);
        }

        if (a.MeshVertexIndex3 != short.MinValue)
        {
            b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad073, a.MeshVertexIndex3);
        }

        if (a.MeshVertexIndex4 != short.MinValue)
        {
            b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad074, a.MeshVertexIndex4);
        }

        if (a.VertexId != int.MinValue)
        {
            b.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad091, a.VertexId);
        }
    }
}
