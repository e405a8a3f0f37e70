/// <summary>
/// Vertex entity for the CAD format. It registers ten fields, apxp through apxy, under one
/// string-table key, copies them between instances and writes them out when the entity is exported
/// as DXF.
/// </summary>
[Label]
internal sealed class CadLorriVanntity : CadVertex
{
    public CadLorriVanntity()
    {
        SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.VERTEX);

        // All ten fields share one key, which GetFill().beof then binds to this instance.
        AddEntity(StringTable.GetString(1522676858), apxx);
        AddEntity(StringTable.GetString(1522676858), apxr);
        AddEntity(StringTable.GetString(1522676858), apxp);
        AddEntity(StringTable.GetString(1522676858), apxs);
        AddEntity(StringTable.GetString(1522676858), apxq);
        AddEntity(StringTable.GetString(1522676858), apxt);
        AddEntity(StringTable.GetString(1522676858), apxu);
        AddEntity(StringTable.GetString(1522676858), apxv);
        AddEntity(StringTable.GetString(1522676858), apxw);
        AddEntity(StringTable.GetString(1522676858), apxy);

        GetFill().beof(StringTable.GetString(1522676858), this);
    }

    internal override void CopyFrom(CadDocumentBase other)
    {
        base.CopyFrom(other);

        var dbObj = other as CadLorriVanntity;
        if (dbObj != null)
        {
            // Copies only when the source is also a CadLorriVanntity; otherwise only the base state
            // is copied.
            Position = dbObj.Position;
            apxp = dbObj.apxp;
            apxq = dbObj.apxq;
            apxr = dbObj.apxr;
            apxs = dbObj.apxs;
            apxt = dbObj.apxt;
            apxu = dbObj.apxu;
            apxv = dbObj.apxv;
            apxw = dbObj.apxw;
            apxx = dbObj.apxx;
            apxy = dbObj.apxy;
        }
    }

    internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer stream)
    {
        // Base data is written first, then a marker entry under the same key, then the registered
        // properties, then extended data; changing this order changes the DXF output sequence.
        base.WriteEntityData(writer, stream);

        var ucObj = StringTable.GetString(1522676858);

        writer.cmfj(stream, StringTable.GetString(1522881431), ucObj, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);

        WriteProperties(writer, stream, ucObj);

        writer.WriteExtendedData(stream, GetHeader());
    }
}
