/*
 * Builds a DXF vertex entity whose ten attributes are all registered under one string-table
 * subclass name, and writes them back out under that name. The constructor registers the
 * attributes, then registers the entity itself with the fill registry. CopyFrom takes position and
 * attributes from a CadLorriVanntity2 after the base copy. WriteEntityData writes the base data,
 * then this subclass's header, properties and extended data, in that order.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Vertex entity that registers its attributes under a single subclass name and can copy them from
/// a CadLorriVanntity2.
/// </summary>
[Label]
internal sealed class CadLorriVanntity3 : CadVertex
{
    public CadLorriVanntity3()
    {
        SetEntityType(CadConsts.CadEntityTypeName.VERTEX);
        // Registration order is 9, 3, 1, 4, 2, 5, 6, 7, 8, 10, and every call uses the same
        // subclass key.
        AddEntity(StringTable.GetString(1522676777), Attribute9);
        AddEntity(StringTable.GetString(1522676777), Attribute3);
        AddEntity(StringTable.GetString(1522676777), Attribute1);
        AddEntity(StringTable.GetString(1522676777), Attribute4);
        AddEntity(StringTable.GetString(1522676777), Attribute2);
        AddEntity(StringTable.GetString(1522676777), Attribute5);
        AddEntity(StringTable.GetString(1522676777), Attribute6);
        AddEntity(StringTable.GetString(1522676777), Attribute7);
        AddEntity(StringTable.GetString(1522676777), Attribute8);
        AddEntity(StringTable.GetString(1522676777), Attribute10);
        GetFill().Register(StringTable.GetString(1522676777), this);
    }
    internal override void CopyFrom(CadDocumentBase document)
    {
        // The base copy runs first, so the assignments below take precedence for the same members.
        base.CopyFrom(document);
        // Vertex fields are copied only when the document is a CadLorriVanntity2. Otherwise only
        // the base data is copied.
        CadLorriVanntity2 source = document as CadLorriVanntity2;
        if (source != null)
        {
            Position = source.Position;
            Attribute1 = source.Attribute1;
            Attribute2 = source.Attribute2;
            Attribute3 = source.Attribute3;
            Attribute4 = source.Attribute4;
            Attribute5 = source.Attribute5;
            Attribute6 = source.Attribute6;
            Attribute7 = source.Attribute7;
            Attribute8 = source.Attribute8;
            Attribute9 = source.Attribute9;
            Attribute10 = source.Attribute10;
        }
    }
    internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer stream)
    {
        base.WriteEntityData(writer, stream);
        // WriteProperties receives the same key the constructor passed to AddEntry.
        string subclassName = StringTable.GetString(1522676777);
        writer.WriteEntityHeader(stream, StringTable.GetString(1522881431), subclassName, CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteProperties(writer, stream, subclassName);
        writer.WriteExtendedData(stream, GetHeader());
    }
}
