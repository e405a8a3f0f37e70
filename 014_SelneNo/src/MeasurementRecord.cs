/*
 * A CAD entity record whose scalar values are columns keyed by group code. The constructor creates
 * and registers those columns, and the getters and setters read and write their Value. Position is
 * a Vector3D bound to codes 10, 20 and 30, and the two point lists are plain lists. WriteContent
 * emits the base fields, then one fixed field, then every value in constructor order, each list's
 * points, the stored count between the lists, the title and finally the xdata.
 */
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed partial class MeasurementRecord : StyledElement
{
    private Vector3D position;
    private List<Vector3D> firstGroup;
    private List<Vector3D> secondGroup;

    public MeasurementRecord()
    {
        // Each column is created for its group code and registered on this record. The cast throws
        // InvalidCastException if the factory returns a different property type for that code.
        this.typeCode = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312964459));
        this.flagCode = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, StringDecoder.DecodeString(312964459));
        this.label = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, StringDecoder.DecodeString(312964459));
        // Position is not built by the column factory. It takes one group code per axis and is
        // registered through SaveTo.
        this.position = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        this.position.SaveTo(StringDecoder.DecodeString(312964459), this);
        this.weight = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312964459));
        this.ratio = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312964459));
        this.shortA = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312964459));
        this.shortB = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad063, this, StringDecoder.DecodeString(312964459));
        this.note = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad411, this, StringDecoder.DecodeString(312964459));
        this.level = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad092, this, StringDecoder.DecodeString(312964459));
        // The point lists start empty, so WriteContent emits no point entries until points are
        // added.
        this.firstGroup = new List<Vector3D>();
        // countC is stored apart from secondGroup and is written as given. Adding points does not
        // update it.
        this.countC = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, this, StringDecoder.DecodeString(312964459));
        this.secondGroup = new List<Vector3D>();
        this.title = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad360, this, StringDecoder.DecodeString(312964459));
        this.SetMode(DxfEntityType.SECTION);
    }

    public int GetTypeCode()
    {
        return this.typeCode.Value;
    }

    public void SetTypeCode(int value)
    {
        this.typeCode.Value = value;
    }

    public int GetFlagCode()
    {
        return this.flagCode.Value;
    }

    public void SetFlagCode(int value)
    {
        this.flagCode.Value = value;
    }

    public string GetLabel()
    {
        return this.label.Value;
    }

    public void SetLabel(string value)
    {
        this.label.Value = value;
    }

    public Vector3D GetPosition()
    {
        return this.position;
    }

    /// <summary>
    /// This replaces the instance that WriteContent reads X, Y and Z from. The new instance is not
    /// passed to SaveTo here.
    /// </summary>
    public void SetPosition(Vector3D value)
    {
        this.position = value;
    }

    public double GetWeight()
    {
        return this.weight.Value;
    }

    public void SetWeight(double value)
    {
        this.weight.Value = value;
    }

    public double GetRatio()
    {
        return this.ratio.Value;
    }

    public void SetRatio(double value)
    {
        this.ratio.Value = value;
    }

    public short GetShortA()
    {
        return this.shortA.Value;
    }

    public void SetShortA(short value)
    {
        this.shortA.Value = value;
    }

    public short GetShortB()
    {
        return this.shortB.Value;
    }

    public void SetShortB(short value)
    {
        this.shortB.Value = value;
    }

    public string GetNote()
    {
        return this.note.Value;
    }

    public void SetNote(string value)
    {
        this.note.Value = value;
    }

    public int GetLevel()
    {
        return this.level.Value;
    }

    public void SetLevel(int value)
    {
        this.level.Value = value;
    }

    public List<Vector3D> GetFirstGroup()
    {
        return this.firstGroup;
    }

    /// <summary>
    /// Stores the caller's list reference, so later changes to that list appear in the output. A
    /// null list makes WriteContent throw when it loops over it.
    /// </summary>
    public void SetFirstGroup(List<Vector3D> value)
    {
        this.firstGroup = value;
    }

    public int GetCountC()
    {
        return this.countC.Value;
    }

    public void SetCountC(int value)
    {
        this.countC.Value = value;
    }

    public List<Vector3D> GetSecondGroup()
    {
        return this.secondGroup;
    }

    public void SetSecondGroup(List<Vector3D> value)
    {
        this.secondGroup = value;
    }

    public string GetTitle()
    {
        return this.title.Value;
    }

    public void SetTitle(string value)
    {
        this.title.Value = value;
    }

    /// <summary>
    /// Dispatches to the visitor's method for this record type.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord44(this);
    }

    internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
    {
        // Base fields come first, then one fixed field, then this record's own values.
        this.SaveFields(writer, stream, string.Empty, false);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964459), AutoCadVersion.NONE, 3, 1);
        // Values are written in the same order the constructor registers them, so reordering these
        // calls changes the output order.
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad090, this.GetTypeCode(), StringDecoder.DecodeString(312964459));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad091, this.GetFlagCode(), StringDecoder.DecodeString(312964459));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad001, this.GetLabel(), StringDecoder.DecodeString(312964459));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad010, this.GetPosition().X, StringDecoder.DecodeString(312964459));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad020, this.GetPosition().Y, StringDecoder.DecodeString(312964459));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad030, this.GetPosition().Z, StringDecoder.DecodeString(312964459));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad040, this.GetWeight(), StringDecoder.DecodeString(312964459));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad041, this.GetRatio(), StringDecoder.DecodeString(312964459));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad070, this.GetShortA(), StringDecoder.DecodeString(312964459));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad063, this.GetShortB(), StringDecoder.DecodeString(312964459));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad411, this.GetNote(), StringDecoder.DecodeString(312964459));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad092, this.GetLevel(), StringDecoder.DecodeString(312964459));
        // Each point writes X, Y and Z under codes 11, 21 and 31. Two points therefore produce six
        // entries: 11, 21, 31, 11, 21, 31.
        foreach (Vector3D point in this.GetFirstGroup())
        {
            writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad011, point.X, StringDecoder.DecodeString(312964459));
            writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad021, point.Y, StringDecoder.DecodeString(312964459));
            writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad031, point.Z, StringDecoder.DecodeString(312964459));
        }

        // The stored count goes out before the second group, whose points use codes 12, 22 and 32.
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad093, this.GetCountC(), StringDecoder.DecodeString(312964459));
        foreach (Vector3D point in this.GetSecondGroup())
        {
            writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad012, point.X, StringDecoder.DecodeString(312964459));
            writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad022, point.Y, StringDecoder.DecodeString(312964459));
            writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad032, point.Z, StringDecoder.DecodeString(312964459));
        }

        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad360, this.GetTitle(), StringDecoder.DecodeString(312964459));
        // Extended data is always written last.
        writer.WriteXdata(stream, this.XdataContainer);
    }
}
