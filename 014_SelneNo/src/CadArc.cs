using System;
using System.Globalization;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// The arc entity.
/// </summary>
[LabelAttribute]
internal partial class CadArc : CadCircle, CadArcEntity, IPathStrokeStyle, IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    private short visibility;

    private CadPoint center;

    internal CadArc()
    {
        this.startAngle = new CadDoubleProperty(CadEntityAttribute.Cad050);
        this.endAngle = new CadDoubleProperty(CadEntityAttribute.Cad051);
        this.AddEntity(StringTable.GetString(1522676234), startAngle);
        this.AddEntity(StringTable.GetString(1522676234), endAngle);
        this.center = new CadPoint(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230);
        this.center.SaveTo(StringTable.GetString(1522676234), this);
        SetEntityType(CadConsts.CadEntityTypeName.ARC);
    }

    public CadArc(CadPoint basePoint, double radius, double startAngle, double endAngle) : this()
    {
        if (basePoint == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522676472));
        }

        this.GetStart().GetXSource().SetValue(basePoint.GetX());
        this.GetStart().GetYSource().SetValue(basePoint.GetY());
        this.GetStart().GetZAttribute().SetValue(basePoint.GetZ());
        SetWidth(radius);
        SetStartAngle(startAngle);
        SetEndAngle(endAngle);
    }

    /// <summary>
    /// Gets the center point object.
    /// </summary>
    /// <returns>Returns <see cref="CadPoint"/>.</returns>
    public CadPoint GetCenter()
    {
        return this.center;
    }

    /// <summary>
    /// Sets the center point object.
    /// </summary>
    /// <param name="value">The center point object value.</param>
    public void SetCenter(CadPoint value)
    {
        this.center = value;
    }

    /// <summary>
    /// Gets the ending angle value.
    /// </summary>
    /// <returns>Returns <see cref="System.Double"/>.</returns>
    public double GetEndAngle()
    {
        return (double)this.endAngle.GetValue52();
    }

    /// <summary>
    /// Sets the ending angle.
    /// </summary>
    /// <param name="value">The ending angle to be set.</param>
    public void SetEndAngle(double value)
    {
        this.endAngle.SetValue(value);
    }

    /// <summary>
    /// Gets the start angle value.
    /// </summary>
    /// <returns>Returns <see cref="System.Double"/>.</returns>
    public double GetStartAngle()
    {
        return (double)this.startAngle.GetValue52();
    }

    /// <summary>
    /// Sets the starting angle.
    /// </summary>
    /// <param name="value">The starting angle to be set.</param>
    public void SetStartAngle(double value)
    {
        this.startAngle.SetValue(value);
    }

    public short GetVisibility()
    {
        return this.visibility;
    }

    public void SetVisibility(short value)
    {
        this.visibility = value;
    }

    public override EntityKind GetRule()
    {
        return EntityKind.Arc;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity02(this);
    }

    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        WriteEntity(writer, stream, string.Empty, false);
        WriteEntityData3(writer, stream);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676234), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 50.ToString(CultureInfo.InvariantCulture), this.GetStartAngle(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 51.ToString(CultureInfo.InvariantCulture), this.GetEndAngle(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(stream, this.GetCenter().GetXSource());
        writer.WriteValue(stream, this.GetCenter().GetYSource());
        writer.WriteValue(stream, this.GetCenter().GetZAttribute());
        writer.WriteExtendedData(stream, GetHeader());
    }
}
