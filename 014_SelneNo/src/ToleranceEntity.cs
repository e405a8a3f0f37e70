/*
 * Models a TOLERANCE entity with two text values, an insertion point and a horizontal direction,
 * alongside the inherited fill point. The constructor registers the fill point and both new points
 * with this entity through SaveTo and creates the two text entries through aseg, all with one
 * shared string-table entry. WriteEntityData writes base entity data, then each text and each
 * point coordinate under an explicit attribute code, then extended data.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed partial class ToleranceEntity : CadEntity7
{
    private CadPoint horizontalDirection;
    private CadPoint insertionPoint;


    public ToleranceEntity()
    {
        SetEntityType(CadConsts.CadEntityTypeName.TOLERANCE);
        GetFill().SaveTo(StringTable.GetString(1522672979), this);
        // dcrc holds the Cad003 value that GetFirstText and SetFirstText read and write; dcrf
        // below does the same for Cad001.
        dcrc = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad003, (CadDocumentBase)this, StringTable.GetString(1522672979));
        insertionPoint = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        insertionPoint.SaveTo(StringTable.GetString(1522672979), this);
        dcrf = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad001, (CadDocumentBase)this, StringTable.GetString(1522672979));
        horizontalDirection = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        horizontalDirection.SaveTo(StringTable.GetString(1522672979), this);
    }

    public string GetFirstText()
    {
        return dcrc.GetValue52();
    }

    public void SetFirstText(string value)
    {
        dcrc.SetValue(value);
    }

    public CadPoint GetHorizontalDirection()
    {
        return horizontalDirection;
    }

    /// <summary>
    /// Stores the reference only; unlike the constructor, it makes no SaveTo call for the new
    /// point.
    /// </summary>
    public void SetHorizontalDirection(CadPoint value)
    {
        horizontalDirection = value;
    }

    public CadPoint GetInsertionPoint()
    {
        return insertionPoint;
    }

    public void SetInsertionPoint(CadPoint value)
    {
        insertionPoint = value;
    }

    public string GetSecondText()
    {
        return dcrf.GetValue52();
    }

    public void SetSecondText(string value)
    {
        dcrf.SetValue(value);
    }

    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        WriteEntity(writer, stream, string.Empty, false);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522672979), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Write order differs from construction order: first text, then insertion point, second
        // text, fill point and horizontal direction.
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad003, GetFirstText(), StringTable.GetString(1522672979));
        // Codes are fixed here rather than read from the points, so a point built for other codes
        // still goes out as Cad010 to Cad030.
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad010, GetInsertionPoint().GetX(), StringTable.GetString(1522672979));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad020, GetInsertionPoint().GetY(), StringTable.GetString(1522672979));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad030, GetInsertionPoint().GetZ(), StringTable.GetString(1522672979));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad001, GetSecondText(), StringTable.GetString(1522672979));
        // The fill point's coordinates go out under Cad210, Cad220 and Cad230, codes used nowhere
        // else in this class.
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad210, GetFill().GetX(), StringTable.GetString(1522672979));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad220, GetFill().GetY(), StringTable.GetString(1522672979));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad230, GetFill().GetZ(), StringTable.GetString(1522672979));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad011, GetHorizontalDirection().GetX(), StringTable.GetString(1522672979));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad021, GetHorizontalDirection().GetY(), StringTable.GetString(1522672979));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad031, GetHorizontalDirection().GetZ(), StringTable.GetString(1522672979));
        writer.WriteExtendedData(stream, GetHeader());
    }
}
