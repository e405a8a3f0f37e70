/*
 * Models a DXF CIRCLE entity. The constructor creates attribute objects for color index, line
 * type, thickness (code 39), center point (codes 10, 20, 30) and radius (code 40), and registers
 * thickness, center and radius with the entity. WriteEntityData emits the shared entity groups,
 * then these values in a fixed group-code order, then extended data. GetWidth and SetWidth read
 * and write the radius, and GetLength and SetLength read and write the thickness.
 */
using System;
using System.Globalization;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal partial class CadCircle : CadEntity7
{
    private CadPoint start;

    internal CadCircle()
    {
        this.SetEntityType(CadEntityTypeName.CIRCLE);
        // The point from GetFill is registered here, and its X, Y and Z are written later under
        // codes 210, 220 and 230.
        this.GetFill().SaveTo(StringTable.GetString(1522676359), this);
        this.colorIndex = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad062, this, StringTable.GetString(1522676359));
        this.lineTypeName = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad006, this, StringTable.GetString(1522676359));
        // Thickness and radius start at 0 until a caller sets them.
        this.thickness = new CadDoubleProperty(CadEntityAttribute.Cad039, AttributeDataKind.Common, 0d);
        this.start = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        this.radius = new CadDoubleProperty(CadEntityAttribute.Cad040, AttributeDataKind.Common, 0d);
        this.AddEntity(StringTable.GetString(1522676359), this.thickness);
        this.start.SaveTo(StringTable.GetString(1522676359), this);
        this.AddEntity(StringTable.GetString(1522676359), this.radius);
    }

    /// <summary>
    /// A null center throws ArgumentNullException. Otherwise its X, Y and Z are copied as values
    /// into the entity's own point, so the caller's object is not kept.
    /// </summary>
    public CadCircle(CadPoint center, double radius)
        : this()
    {
        if (center == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522675062));
        }

        this.GetStart().GetXSource().SetValue(center.GetX());
        this.GetStart().GetYSource().SetValue(center.GetY());
        this.GetStart().GetZAttribute().SetValue(center.GetZ());
        this.SetWidth(radius);
    }

    public CadShortEntry GetColor()
    {
        return this.colorIndex;
    }

    public void SetColor(CadShortEntry value)
    {
        this.colorIndex = value;
    }

    public CadStringEntry GetLineType()
    {
        return this.lineTypeName;
    }

    public void SetLineType(CadStringEntry value)
    {
        this.lineTypeName = value;
    }

    public CadPoint GetStart()
    {
        return this.start;
    }

    public void SetStart(CadPoint value)
    {
        this.start = value;
    }

    public double GetWidth()
    {
        return this.radius.GetValue52();
    }

    public void SetWidth(double value)
    {
        this.radius.SetValue(value);
    }

    public double GetLength()
    {
        return this.thickness.GetValue52();
    }

    public void SetLength(double value)
    {
        this.thickness.SetValue(value);
    }

    public override EntityKind GetRule()
    {
        return EntityKind.Circle;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity10(this);
    }

    /// <summary>
    /// Writes the circle's own groups in a fixed order: the leading code value, color, line type,
    /// thickness, the center under 10, 20 and 30, the radius under 40, and the GetFill point under
    /// 210, 220 and 230.
    /// </summary>
    internal void WriteEntityData3(CadDxfWriter writer, StreamContainer container)
    {
        writer.WriteCodeValue(container, StringTable.GetString(1522881431), StringTable.GetString(1522676359), CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(container, this.GetColor());
        writer.WriteValue(container, this.GetLineType());
        writer.WriteAttribute(this.EntityTable, container, CadEntityAttribute.Cad039, this.GetLength(), StringTable.GetString(1522676359));
        // Group codes are formatted with the invariant culture, so the code text does not depend
        // on the thread culture.
        writer.WriteCodeValue(container, 10.ToString(CultureInfo.InvariantCulture), this.GetStart().GetX(), CadAcadVersion.NONE, 3, 1);
        writer.WriteCodeValue(container, 20.ToString(CultureInfo.InvariantCulture), this.GetStart().GetY(), CadAcadVersion.NONE, 3, 1);
        writer.WriteCodeValue(container, 30.ToString(CultureInfo.InvariantCulture), this.GetStart().GetZ(), CadAcadVersion.NONE, 3, 1);
        writer.WriteCodeValue(container, 40.ToString(CultureInfo.InvariantCulture), this.GetWidth(), CadAcadVersion.NONE, 3, 1);
        writer.WriteAttribute(this.EntityTable, container, CadEntityAttribute.Cad210, this.GetFill().GetX(), StringTable.GetString(1522676359));
        writer.WriteAttribute(this.EntityTable, container, CadEntityAttribute.Cad220, this.GetFill().GetY(), StringTable.GetString(1522676359));
        writer.WriteAttribute(this.EntityTable, container, CadEntityAttribute.Cad230, this.GetFill().GetZ(), StringTable.GetString(1522676359));
    }

    /// <summary>
    /// Shared entity groups come first, the circle's own groups next and extended data last; the
    /// writer emits groups in sequence, so changing this order changes the file layout.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer container)
    {
        this.WriteEntity(writer, container, string.Empty, false);
        this.WriteEntityData3(writer, container);
        writer.WriteExtendedData(container, this.GetHeader());
    }
}
