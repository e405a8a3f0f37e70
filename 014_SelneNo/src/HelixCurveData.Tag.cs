/*
 * Holds a helix entity's values and writes them out as group-code fields, together with two small
 * readers that fill settings from a byte buffer. HelixCurveData's constructor creates one typed
 * property per group code and registers each property and point with AddEntry or SaveTo. Its
 * getters and setters read and write those property objects. WriteContent emits the base fields,
 * the extra-info body and one WriteField record, then every value in a fixed group-code order,
 * ending with extended data. ProfileSettings and IndexSetting fill their fields only when
 * ResetState is called, reading the buffer in a fixed order.
 */
using System;
using System.Collections.Generic;

[Tag]
internal sealed partial class HelixCurveData : StyledElement
{
    /// <summary>
    /// Registered with SaveTo in the constructor and written under codes 10, 20 and 30.
    /// </summary>
    private Vector3D primaryPoint;
    /// <summary>
    /// The constructor never sets this, so GetPoints returns null until SetPoints is called;
    /// WriteContent does not write it.
    /// </summary>
    private System.Collections.Generic.List<SelneNo.PointF> points;
    private Vector3D secondaryPoint;
    /// <summary>
    /// Its body is written by WriteContent right after the base fields; the constructor starts it
    /// as a new SplineWriter.
    /// </summary>
    private SplineWriter extraInfo;
    /// <summary>
    /// Group codes 11, 21 and 31; its three components are registered one by one with AddEntry
    /// rather than through SaveTo.
    /// </summary>
    private Vector3D tertiaryPoint;
    public HelixCurveData() : base()
    {
        SetMode(DxfEntityType.HELIX);
        // ColumnFactory builds each property for its group code, and the explicit cast to the
        // typed property throws InvalidCastException if the factory returns another type.
        levelProperty = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad090);
        AddEntry(StringDecoder.DecodeString(312963253), levelProperty);
        countProperty = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad091);
        AddEntry(StringDecoder.DecodeString(312963253), countProperty);
        // Points are registered in the order primary, secondary, tertiary, while WriteContent
        // writes them as primary, tertiary, secondary.
        primaryPoint = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        primaryPoint.SaveTo(StringDecoder.DecodeString(312963253), this);
        secondaryPoint = new Vector3D(CadGroupCode.Cad012, CadGroupCode.Cad022, CadGroupCode.Cad032);
        secondaryPoint.SaveTo(StringDecoder.DecodeString(312963253), this);
        tertiaryPoint = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        AddEntry(StringDecoder.DecodeString(312963253), tertiaryPoint.GetXBinding());
        AddEntry(StringDecoder.DecodeString(312963253), tertiaryPoint.GetYBinding());
        AddEntry(StringDecoder.DecodeString(312963253), tertiaryPoint.GetBackingValue());
        angleAProperty = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad040);
        AddEntry(StringDecoder.DecodeString(312963253), angleAProperty);
        angleBProperty = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad041);
        AddEntry(StringDecoder.DecodeString(312963253), angleBProperty);
        angleCProperty = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad042);
        AddEntry(StringDecoder.DecodeString(312963253), angleCProperty);
        flagProperty = (BoolProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad290);
        AddEntry(StringDecoder.DecodeString(312963253), flagProperty);
        modeProperty = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad280);
        AddEntry(StringDecoder.DecodeString(312963253), modeProperty);
        extraInfo = new SplineWriter();
    }
    public System.Collections.Generic.List<SelneNo.PointF> GetPoints()
    {
        return points;
    }
    public void SetPoints(System.Collections.Generic.List<SelneNo.PointF> value)
    {
        points = value;
    }
    public Vector3D GetSecondaryPoint()
    {
        return secondaryPoint;
    }
    public void SetSecondaryPoint(Vector3D value)
    {
        secondaryPoint = value;
    }
    public ModeType GetMode()
    {
        // The stored short is cast to ModeType with no range check, so any stored value comes back
        // as a ModeType.
        return (ModeType)modeProperty.Value;
    }
    public void SetMode(ModeType value)
    {
        modeProperty.Value = (short)value;
    }
    public FlagState GetFlag()
    {
        // The boolean property maps true to POS and false to NEG.
        if (flagProperty.Value)
        {
            return FlagState.POS;
        }

        return FlagState.NEG;
    }
    public void SetFlag(FlagState value)
    {
        // Only NEG stores false; POS and any other value store true.
        if (value == FlagState.NEG)
        {
            flagProperty.Value = false;
        }
        else
        {
            flagProperty.Value = true;
        }
    }
    public double GetAngleA()
    {
        return angleAProperty.Value;
    }
    public void SetAngleA(double value)
    {
        angleAProperty.Value = value;
    }
    public SplineWriter GetExtraInfo()
    {
        return extraInfo;
    }
    public void SetExtraInfo(SplineWriter value)
    {
        extraInfo = value;
    }
    public Vector3D GetTertiaryPoint()
    {
        return tertiaryPoint;
    }
    public void SetTertiaryPoint(Vector3D value)
    {
        tertiaryPoint = value;
    }
    public double GetAngleC()
    {
        return angleCProperty.Value;
    }
    public void SetAngleC(double value)
    {
        angleCProperty.Value = value;
    }
    public double GetAngleB()
    {
        return angleBProperty.Value;
    }
    public void SetAngleB(double value)
    {
        angleBProperty.Value = value;
    }
    public int GetCount()
    {
        return countProperty.Value;
    }
    public void SetCount(int value)
    {
        countProperty.Value = value;
    }
    public int GetLevel()
    {
        return levelProperty.Value;
    }
    public void SetLevel(int value)
    {
        levelProperty.Value = value;
    }
    public Vector3D GetPrimaryPoint()
    {
        return primaryPoint;
    }
    public void SetPrimaryPoint(Vector3D value)
    {
        primaryPoint = value;
    }
    internal override void Accept(RecordVisitor visitor)
    {
        // Hands this entity to the visitor's helix-specific method.
        visitor.VisitHelix(this);
    }
    internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer stream)
    {
        // Base fields come first, then the extra-info body and a single WriteField record, and
        // only then the helix's own values; this order is fixed.
        SaveFields(writer, stream, string.Empty, false);
        GetExtraInfo().WriteBody(writer, stream);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963253), AutoCadVersion.NONE, 3, 0x01);
        // Values go out in group-code order 90, 91, 10/20/30, 11/21/31, 12/22/32, 40–42, 290 and
        // 280, each read through its getter at write time.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad090, GetLevel(), StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad091, GetCount(), StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad010, GetPrimaryPoint().X, StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad020, GetPrimaryPoint().Y, StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad030, GetPrimaryPoint().Z, StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad011, GetTertiaryPoint().X, StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad021, GetTertiaryPoint().Y, StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad031, GetTertiaryPoint().Z, StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad012, GetSecondaryPoint().X, StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad022, GetSecondaryPoint().Y, StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad032, GetSecondaryPoint().Z, StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad040, GetAngleA(), StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad041, GetAngleB(), StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad042, GetAngleC(), StringDecoder.DecodeString(312963253));
        // The flag is written as a boolean, true exactly when GetFlag returns POS.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad290, GetFlag() == FlagState.POS, StringDecoder.DecodeString(312963253));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad280, (short)GetMode(), StringDecoder.DecodeString(312963253));
        // Extended data is written last.
        writer.WriteXdata(stream, XdataContainer);
    }
}

[Tag]
internal class ProfileSettings : BinaryBufferReader
{
    private Vector3D leftPoint;
    private Vector3D rightPoint;
    private Vector3D centerPoint;
    private string name;
    private double scaleX;
    private double scaleY;
    private double scaleZ;
    private string label;
    public ProfileSettings(byte[] data) : base(data)
    {
        // All three points use group codes 10, 20 and 30; ResetState fills them from the buffer.
        leftPoint = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        rightPoint = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        centerPoint = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
    }
    public Vector3D GetLeftPoint()
    {
        return leftPoint;
    }
    public void SetLeftPoint(Vector3D value)
    {
        leftPoint = value;
    }
    public Vector3D GetRightPoint()
    {
        return rightPoint;
    }
    public void SetRightPoint(Vector3D value)
    {
        rightPoint = value;
    }
    public Vector3D GetCenterPoint()
    {
        return centerPoint;
    }
    public void SetCenterPoint(Vector3D value)
    {
        centerPoint = value;
    }
    /// <summary>
    /// Name, scales and label change only through their setters; ResetState leaves them as they
    /// are.
    /// </summary>
    public string GetName()
    {
        return name;
    }
    public void SetName(string value)
    {
        name = value;
    }
    public double GetScaleX()
    {
        return scaleX;
    }
    public void SetScaleX(double value)
    {
        scaleX = value;
    }
    public double GetScaleY()
    {
        return scaleY;
    }
    public void SetScaleY(double value)
    {
        scaleY = value;
    }
    public double GetScaleZ()
    {
        return scaleZ;
    }
    public void SetScaleZ(double value)
    {
        scaleZ = value;
    }
    public string GetLabel()
    {
        return label;
    }
    public void SetLabel(string value)
    {
        label = value;
    }
    public override void ResetState()
    {
        // Reads nine doubles in sequence, three per point in left, right, center order, each point
        // in X, Y, backing-value order; the buffer must hold them in exactly that layout.
        GetLeftPoint().GetXBinding().Value = ReadDouble();
        GetLeftPoint().GetYBinding().Value = ReadDouble();
        GetLeftPoint().GetBackingValue().Value = ReadDouble();
        GetRightPoint().GetXBinding().Value = ReadDouble();
        GetRightPoint().GetYBinding().Value = ReadDouble();
        GetRightPoint().GetBackingValue().Value = ReadDouble();
        GetCenterPoint().GetXBinding().Value = ReadDouble();
        GetCenterPoint().GetYBinding().Value = ReadDouble();
        GetCenterPoint().GetBackingValue().Value = ReadDouble();
    }
}

[Tag]
internal sealed class IndexSetting : BinaryBufferReader
{
    private int index;
    public IndexSetting(byte[] data) : base(data)
    {
        SetOwner(ParameterKind.Index);
    }
    public int GetIndex()
    {
        return index;
    }
    public void SetIndex(int value)
    {
        index = value;
    }
    public override void ResetState()
    {
        // Reads a single Int32 from the buffer into the index.
        SetIndex(ReadInt32());
    }
}
