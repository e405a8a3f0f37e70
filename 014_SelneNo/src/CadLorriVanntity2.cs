/*
 * Represents a VERTEX entity registered under the 3D polyline vertex class name. The constructor
 * registers ten apx fields under that name and then hands the instance to the fill object's beof.
 * CopyFrom runs the base copy first and then copies Position and the same ten fields.
 * WriteEntityData writes, in order, the base data, the VERTEX record, the properties and the
 * extended data taken from the header.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// Represents vertex instance.
/// </summary>
[Label]
internal sealed class CadLorriVanntity2 : CadVertex
{
    public CadLorriVanntity2()
    {
        SetEntityType(CadEntityTypeName.VERTEX);
        AddEntity("CAD_CLASS_3D_POLYLINE_VERTEX", apxx);
        AddEntity("CAD_CLASS_3D_POLYLINE_VERTEX", apxr);
        AddEntity("CAD_CLASS_3D_POLYLINE_VERTEX", apxp);
        AddEntity("CAD_CLASS_3D_POLYLINE_VERTEX", apxs);
        AddEntity("CAD_CLASS_3D_POLYLINE_VERTEX", apxq);
        AddEntity("CAD_CLASS_3D_POLYLINE_VERTEX", apxt);
        AddEntity("CAD_CLASS_3D_POLYLINE_VERTEX", apxu);
        AddEntity("CAD_CLASS_3D_POLYLINE_VERTEX", apxv);
        AddEntity("CAD_CLASS_3D_POLYLINE_VERTEX", apxw);
        AddEntity("CAD_CLASS_3D_POLYLINE_VERTEX", apxy);
        GetFill().beof("CAD_CLASS_3D_POLYLINE_VERTEX", this);
    }

    internal override void CopyFrom(CadDocumentBase entity)
    {
        base.CopyFrom(entity);
        var cadVertex = entity as CadLorriVanntity2;
        // A source of any other type is skipped after the base copy, so only base-level state is
        // taken from it.
        if (cadVertex != null)
        {
            Position = cadVertex.Position;
            apxp = cadVertex.apxp;
            apxq = cadVertex.apxq;
            apxr = cadVertex.apxr;
            apxs = cadVertex.apxs;
            apxt = cadVertex.apxt;
            apxu = cadVertex.apxu;
            apxv = cadVertex.apxv;
            apxw = cadVertex.apxw;
            apxx = cadVertex.apxx;
            apxy = cadVertex.apxy;
        }
    }

    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        base.WriteEntityData(writer, stream);
        // The same subclass name is passed to the record writer and to WriteProperties, so both
        // sections are written under one class name.
        string subclass = "CAD_CLASS_3D_POLYLINE_VERTEX";
        writer.cmfj(stream, "VERTEX", subclass, CadAcadVersion.NONE, 3, 1);
        WriteProperties(writer, stream, subclass);
        writer.WriteExtendedData(stream, GetHeader());
    }
}
