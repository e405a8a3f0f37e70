/*
 * Builds a CAD entity whose properties are each created by CadAttributeFactory against this entity
 * under the same string-table key: a reference (340), a point (10/20/30), three scales (41–43), a
 * rotation (50), a fill point, three short values (280–282), a label (1), a text (2) and a list of
 * 2D vertices. The getters and setters read and write through these property objects.
 * WriteEntityData emits the common entity data first. It then writes these values in a fixed order
 * and one 11/21 pair per vertex, and ends with extended data. AcceptPrimary hands the entity to
 * the visitor.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[LabelAttribute]
internal partial class CadEntity2 : CadEntity7
{
    private CadPoint normal;

    private List<CadPoint2D> vertices;

    public CadEntity2()
    {
        // Each attribute is created with a specific code and cast to the concrete entry type the
        // matching getter expects.
        reference = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad340, this, StringTable.GetString(1522672961));
        // The point is built from its three coordinate codes and then saved onto this entity under
        // the shared key.
        normal = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        normal.SaveTo(StringTable.GetString(1522672961), this);
        scaleX = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad041, this, StringTable.GetString(1522672961));
        scaleY = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad042, this, StringTable.GetString(1522672961));
        scaleZ = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad043, this, StringTable.GetString(1522672961));
        // All three scales start at 100 and are explicitly unlocked, so later calls to
        // SetScaleX/Y/Z can change them.
        scaleX.SetValue(100);
        scaleY.SetValue(100);
        scaleZ.SetValue(100);
        scaleX.SetLocked(false);
        scaleY.SetLocked(false);
        scaleZ.SetLocked(false);
        rotation = (CadDoubleProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad050, this, StringTable.GetString(1522672961));
        // The fill point comes from the base class and is saved here under the same key as the
        // other attributes.
        GetFill().SaveTo(StringTable.GetString(1522672961), this);
        mode = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad280, this, StringTable.GetString(1522672961));
        flag = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad281, this, StringTable.GetString(1522672961));
        tag = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad282, this, StringTable.GetString(1522672961));
        // Starts empty, so an entity with no added vertices writes no 11/21 pairs.
        vertices = new List<CadPoint2D>();
        label = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad001, this, StringTable.GetString(1522672961));
        text = (CadStringEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad002, this, StringTable.GetString(1522672961));
    }

    public CadStringEntry GetReference()
    {
        return reference;
    }
    public void SetReference(CadStringEntry value)
    {
        reference = value;
    }
    public CadShortEntry GetFlag()
    {
        return flag;
    }
    public void SetFlag(CadShortEntry value)
    {
        flag = value;
    }
    public CadShortEntry GetTag2()
    {
        return tag;
    }
    public void SetTag(CadShortEntry value)
    {
        tag = value;
    }
    /// <summary>
    /// Returns the live list, so a caller who adds to it changes what WriteEntityData emits.
    /// </summary>
    public List<CadPoint2D> GetVertices()
    {
        return vertices;
    }
    public void SetVertices(List<CadPoint2D> value)
    {
        vertices = value;
    }
    public CadPoint GetNormal()
    {
        return normal;
    }
    public void SetNormal(CadPoint value)
    {
        normal = value;
    }
    /// <summary>
    /// Value-typed properties read and write through their entry objects; a Set call changes the
    /// entry's stored value and does not replace the entry.
    /// </summary>
    public double GetRotation()
    {
        return rotation.GetValue52();
    }
    public void SetRotation(double value)
    {
        rotation.SetValue(value);
    }
    public string GetLabel3()
    {
        return label.GetValue52();
    }
    public void SetLabel2(string value)
    {
        label.SetValue(value);
    }
    public string GetText()
    {
        return text.GetValue52();
    }
    public void SetText(string value)
    {
        text.SetValue(value);
    }
    public double GetScaleX()
    {
        return scaleX.GetValue52();
    }
    public void SetScaleX(double value)
    {
        scaleX.SetValue(value);
    }
    public double GetScaleY()
    {
        return scaleY.GetValue52();
    }
    public void SetScaleY(double value)
    {
        scaleY.SetValue(value);
    }
    public double GetScaleZ()
    {
        return scaleZ.GetValue52();
    }
    public void SetScaleZ(double value)
    {
        scaleZ.SetValue(value);
    }
    /// <summary>
    /// The mode is stored as a short and cast to CadMode here; SetMode casts it back, so only
    /// values that fit in a short round-trip.
    /// </summary>
    public CadMode GetMode2()
    {
        return (CadMode)mode.GetValue52();
    }
    public void SetMode(CadMode value)
    {
        mode.SetValue((short)value);
    }

    /// <summary>
    /// Double dispatch: the visitor receives this entity through its VisitEntity17 overload.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity17(this);
    }
    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer container)
    {
        // Shared entity data goes out before any of this entity's own values.
        WriteEntity(writer, container, string.Empty, false);
        // A fixed value from the string table is written ahead of the attribute codes.
        writer.WriteValue(container, StringTable.GetString(1522881431), StringTable.GetString(1522672961), CadAcadVersion.NONE, 3, 1);
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad340, (CadObjectBase)GetReference(), StringTable.GetString(1522672961));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad010, GetNormal().GetX(), StringTable.GetString(1522672961));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad020, GetNormal().GetY(), StringTable.GetString(1522672961));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad030, GetNormal().GetZ(), StringTable.GetString(1522672961));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad041, GetScaleX(), StringTable.GetString(1522672961));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad042, GetScaleY(), StringTable.GetString(1522672961));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad043, GetScaleZ(), StringTable.GetString(1522672961));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad050, GetRotation(), StringTable.GetString(1522672961));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad210, GetFill().GetX(), StringTable.GetString(1522672961));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad220, GetFill().GetY(), StringTable.GetString(1522672961));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad230, GetFill().GetZ(), StringTable.GetString(1522672961));
        // The mode is written as its short value, the same form SetMode stores.
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad280, (short)GetMode2(), StringTable.GetString(1522672961));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad281, (CadObjectBase)GetFlag(), StringTable.GetString(1522672961));
        writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad282, (CadObjectBase)GetTag2(), StringTable.GetString(1522672961));

        // Vertices follow the fixed attributes in list order; vertices (1,2) and (3,4) give 11=1,
        // 21=2, 11=3, 21=4.
        foreach (CadPoint2D vertex in GetVertices())
        {
            writer.WriteValue(container, 11.ToString(), vertex.GetX(), CadAcadVersion.NONE, 3, 1);
            writer.WriteValue(container, 21.ToString(), vertex.GetY(), CadAcadVersion.NONE, 3, 1);
        }

        // Extended data is written after all vertices.
        writer.WriteExtendedData(container, GetHeader());
    }
}
