/*
 * Models a CAD attribute entity whose values live in typed entries (short, double, string and
 * point) created in the constructor and registered with the document under two string-table keys.
 * Most getters and setters pass straight through to one entry. A few getters return a default
 * unless the entry reports IsLocked. Changing the text value can move the alignment point by
 * rescaling it about the second alignment point, in proportion to measured text width.
 * WriteEntityData reads the same entries in a fixed order, a first group under one key and a
 * second under the other, then appends optional nested MText data and extended data.
 */
using System.Drawing;
using System.Globalization;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadAttribEntity : CadEntityBase
{
    /// <summary>
    /// The anchor about which UpdateAlignmentPoint rescales alignmentPoint; its coordinates are
    /// written right after the horizontal justification.
    /// </summary>
    private CadPoint secondAlignmentPoint;

    /// <summary>
    /// Optional nested MText entity; when non-null, its own WriteEntityData output is embedded
    /// after the lock state and before the extended data.
    /// </summary>
    private MTextEntity extensionData;

    /// <summary>
    /// UpdateAlignmentPoint replaces this object rather than changing it, so only the instance
    /// built in the constructor had its attribute entries registered through SaveTo.
    /// </summary>
    private CadPoint alignmentPoint;

    public CadAttribEntity()
    {
        // The entity type is set before any entry is created or registered.
        SetEntityType(CadConsts.CadEntityTypeName.ATTRIB);
        // The fill point registers its entries here. The remaining registrations wait until the
        // end of the constructor, because AddEntity is handed the field values and each field must
        // already be assigned.
        GetFill().SaveTo(StringTable.GetString(1522676150), this);
        // Optional entries carry a default alongside their attribute code: 0.0 here, and 1.0 for
        // the x-scale entry below.
        cdps = new CadDoubleProperty(CadEntityAttribute.Cad039, AttributeDataKind.Optional, 0.0);
        SetAlignmentPoint(new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030));
        GetAlignmentPoint().SaveTo(StringTable.GetString(1522676161), this);
        cdpl = new CadDoubleProperty(CadEntityAttribute.Cad040);
        cdpc = new CadStringEntry(CadEntityAttribute.Cad001);
        // The oblique angle, lock state, rotation, x-scale and text style ref entries are obtained
        // from CadAttributeFactory.aseg. They are not passed to AddEntity below; WriteEntityData
        // writes each of them whole with WriteValue.
        cdpu = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad051, this, StringTable.GetString(1522676161));
        cdpt = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad280);
        cdpb = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad001);
        SetLayerHandle((CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad002));
        cdpa = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070);
        cdpd = new CadShortEntry(CadEntityAttribute.Cad073, AttributeDataKind.Optional, 0);
        cdpo = new CadDoubleProperty(CadEntityAttribute.Cad050, AttributeDataKind.Optional, 0.0);
        cdpe = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad050, this, StringTable.GetString(1522676150));
        cdpi = new CadDoubleProperty(CadEntityAttribute.Cad041, AttributeDataKind.Optional, 1.0);
        cdpj = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041, this, StringTable.GetString(1522676150));
        cdph = new CadDoubleProperty(CadEntityAttribute.Cad051, AttributeDataKind.Optional, 0.0);
        cdpq = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad007, AttributeDataKind.Optional, StringDefaults.bvpz);
        cdpr = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad007, this, StringTable.GetString(1522676150));
        cdpk = new CadShortEntry(CadEntityAttribute.Cad071, AttributeDataKind.Optional, 0);
        cdpm = new CadShortEntry(CadEntityAttribute.Cad072, AttributeDataKind.Optional, 0);
        cdpn = new CadShortEntry(CadEntityAttribute.Cad074, AttributeDataKind.Optional, 0);
        secondAlignmentPoint = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        secondAlignmentPoint.SaveTo(StringTable.GetString(1522676161), this);
        cdpf = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad280, AttributeDataKind.Optional);
        // The entries registered under this key feed the first write group in WriteEntityData. The
        // second key covers layer handle, flags, field length, oblique angle, vertical
        // justification and lock state.
        AddEntity(StringTable.GetString(1522676161), cdps);
        AddEntity(StringTable.GetString(1522676161), cdpo);
        AddEntity(StringTable.GetString(1522676161), cdpl);
        AddEntity(StringTable.GetString(1522676161), cdpc);
        AddEntity(StringTable.GetString(1522676161), cdpi);
        AddEntity(StringTable.GetString(1522676161), cdpm);
        AddEntity(StringTable.GetString(1522676161), cdpq);
        AddEntity(StringTable.GetString(1522676161), cdpk);
        AddEntity(StringTable.GetString(1522676150), GetLayerHandle());
        AddEntity(StringTable.GetString(1522676150), cdpa);
        AddEntity(StringTable.GetString(1522676150), cdpd);
        AddEntity(StringTable.GetString(1522676150), cdph);
        AddEntity(StringTable.GetString(1522676150), cdpn);
        AddEntity(StringTable.GetString(1522676150), cdpf);
    }

    public CadDoubleProperty GetObliqueAngleRef()
    {
        return cdpu;
    }

    public void SetObliqueAngleRef(CadDoubleProperty value)
    {
        cdpu = value;
    }

    public override short GetShortValue()
    {
        // Derived from bit 0 of the flags entry: flags 3 gives 1, and flags 2 gives 0.
        if ((GetFlags() & 1) > 0)
        {
            return 1;
        }
        return 0;
    }

    public override void SetShortValue(short value)
    {
        base.SetShortValue(value);
    }

    public CadShortEntry GetFieldLength()
    {
        return cdpd;
    }

    public void SetFieldLength(CadShortEntry value)
    {
        cdpd = value;
    }

    public short GetLockState()
    {
        // Reads cdpf, the optional code-280 entry, which is a separate object from the cdpt entry
        // returned by GetLockStateRef.
        return cdpf.GetValue52();
    }

    public void SetLockState(short value)
    {
        cdpf.SetValue(value);
    }

    public CadPoint GetSecondAlignmentPoint()
    {
        return secondAlignmentPoint;
    }

    public void SetSecondAlignmentPoint(CadPoint value)
    {
        secondAlignmentPoint = value;
    }

    public CadStringEntry GetTagName()
    {
        return cdpb;
    }

    public void SetTagName(CadStringEntry value)
    {
        cdpb = value;
    }

    public short GetFlags()
    {
        return cdpa.GetValue52();
    }

    public void SetFlags(short value)
    {
        cdpa.SetValue(value);
    }

    public string GetTextStyleName()
    {
        // The stored style name is returned only while the entry reports IsLocked. Otherwise the
        // default string is returned, and WriteEntityData writes that default too.
        if (cdpq.IsLocked())
        {
            return cdpq.GetValue52();
        }
        return StringDefaults.bvpz;
    }

    public void SetTextStyleName(string value)
    {
        cdpq.SetValue(value);
    }

    public CadStringEntry GetTextStyleRef()
    {
        return cdpr;
    }

    public void SetTextStyleRef(CadStringEntry value)
    {
        cdpr = value;
    }

    public CadDoubleProperty GetRotationRef()
    {
        return cdpe;
    }

    public void SetRotationRef(CadDoubleProperty value)
    {
        cdpe = value;
    }

    public double GetRotation()
    {
        // Same pattern as the style name: rotation reads as 0.0 unless the entry reports IsLocked.
        if (cdpo.IsLocked())
        {
            return cdpo.GetValue52();
        }
        return 0.0;
    }

    public void SetRotation(double value)
    {
        cdpo.SetValue(value);
    }

    public string GetTextValue()
    {
        return cdpc.GetValue52();
    }

    public void SetTextValue(string value)
    {
        // The alignment point must be updated before the new value is stored, because
        // UpdateAlignmentPoint measures the old text through GetTextValue. Reversing the order
        // would give a ratio of 1.
        if (cdpc.IsLocked())
        {
            UpdateAlignmentPoint(value);
        }
        cdpc.SetValue(value);
    }

    private void UpdateAlignmentPoint(string newText)
    {
        // A horizontal justification of zero leaves the alignment point untouched.
        if (GetHorizontalJustification() == 0)
        {
            return;
        }
        // Width is measured with a regular-style font built from the current style name and text
        // height.
        FontMetrics2 metrics = FontFactory2.bajj().qkx(GetTextStyleName(), FontStyle.Regular, null);
        TextFont font = new TextFont((float)GetTextHeight(), FontStyle.Regular, metrics);
        float oldWidth = font.akeu(GetTextValue());
        // The ratio is new width over old width. An old width of zero gives NaN or infinity, which
        // the next check rejects.
        float ratio = font.akeu(newText) / oldWidth;
        if (float.IsNaN(ratio) || float.IsInfinity(ratio))
        {
            return;
        }
        // Each coordinate scales the vector from the second alignment point. For example, second
        // (0,0,0), alignment (10,0,0) and widths 5 then 10 give ratio 2 and a new alignment point
        // (20,0,0).
        double x = GetSecondAlignmentPoint().GetX() + (double)ratio * (GetAlignmentPoint().GetX() - GetSecondAlignmentPoint().GetX());
        double y = GetSecondAlignmentPoint().GetY() + (double)ratio * (GetAlignmentPoint().GetY() - GetSecondAlignmentPoint().GetY());
        double z = GetSecondAlignmentPoint().GetZ() + (double)ratio * (GetAlignmentPoint().GetZ() - GetSecondAlignmentPoint().GetZ());
        // The new point is built from plain doubles, so it holds its Z as a value rather than in
        // an attribute entry.
        SetAlignmentPoint(new CadPoint(x, y, z));
    }

    public MTextEntity GetExtensionData()
    {
        return extensionData;
    }

    public void SetExtensionData(MTextEntity value)
    {
        extensionData = value;
    }

    public double GetTextHeight()
    {
        return cdpl.GetValue52();
    }

    public void SetTextHeight(double value)
    {
        cdpl.SetValue(value);
    }

    public CadPoint GetAlignmentPoint()
    {
        return alignmentPoint;
    }

    public void SetAlignmentPoint(CadPoint value)
    {
        alignmentPoint = value;
    }

    public double GetThickness9()
    {
        return cdps.GetValue52();
    }

    public void SetThickness(double value)
    {
        cdps.SetValue(value);
    }

    public CadDoubleProperty GetObliqueAngle()
    {
        return cdph;
    }

    public void SetObliqueAngle(CadDoubleProperty value)
    {
        cdph = value;
    }

    public double GetRelativeXScale()
    {
        return cdpi.GetValue52();
    }

    public void SetRelativeXScale(double value)
    {
        cdpi.SetValue(value);
    }

    public CadDoubleProperty GetRelativeXScaleRef()
    {
        return cdpj;
    }

    public void SetRelativeXScaleRef(CadDoubleProperty value)
    {
        cdpj = value;
    }

    public short GetGenerationFlags()
    {
        return cdpk.GetValue52();
    }

    public void SetGenerationFlags(short value)
    {
        cdpk.SetValue(value);
    }

    public short GetHorizontalJustification()
    {
        return cdpm.GetValue52();
    }

    public void SetHorizontalJustification(short value)
    {
        cdpm.SetValue(value);
    }

    public short GetVerticalJustification()
    {
        return cdpn.GetValue52();
    }

    public void SetVerticalJustification(short value)
    {
        cdpn.SetValue(value);
    }

    public CadShortEntry GetLockStateRef()
    {
        return cdpt;
    }

    public void SetLockStateRef(CadShortEntry value)
    {
        cdpt = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity26(this);
    }

    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        // Common entity data comes first. Every call after it emits fields in a fixed order, and
        // that order is the output layout.
        WriteEntity(writer, stream, string.Empty, false);
        // Marker call for the group tied to the first key; the matching call before the second
        // group differs only in the key.
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676161), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad039, GetThickness9(), StringTable.GetString(1522676161));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad010, GetAlignmentPoint().GetX(), StringTable.GetString(1522676161));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad020, GetAlignmentPoint().GetY(), StringTable.GetString(1522676161));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad030, GetAlignmentPoint().GetZ(), StringTable.GetString(1522676161));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad040, GetTextHeight(), StringTable.GetString(1522676161));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad001, GetTextValue(), StringTable.GetString(1522676161));
        // Rotation and text style go through their getters, so an entry not reporting IsLocked
        // writes 0.0 or the default name.
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad050, GetRotation(), StringTable.GetString(1522676161));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad041, GetRelativeXScale(), StringTable.GetString(1522676161));
        // Ref entries are written as whole entries with WriteValue, placed between the plain value
        // attributes.
        writer.WriteValue(stream, GetObliqueAngleRef());
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad007, GetTextStyleName(), StringTable.GetString(1522676161));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad071, GetGenerationFlags(), StringTable.GetString(1522676161));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad072, GetHorizontalJustification(), StringTable.GetString(1522676161));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad011, GetSecondAlignmentPoint().GetX(), StringTable.GetString(1522676161));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad021, GetSecondAlignmentPoint().GetY(), StringTable.GetString(1522676161));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad031, GetSecondAlignmentPoint().GetZ(), StringTable.GetString(1522676161));
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676150), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(stream, GetLockStateRef());
        // The tag uses the literal code 2 formatted in invariant culture, so the code text does
        // not depend on the current culture.
        writer.cmfj(stream, 2.ToString(CultureInfo.InvariantCulture), GetTagName().GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad070, GetFlags(), StringTable.GetString(1522676150));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad073, GetFieldLength().GetValue52(), StringTable.GetString(1522676150));
        writer.WriteValue(stream, GetRotationRef());
        writer.WriteValue(stream, GetRelativeXScaleRef());
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad051, GetObliqueAngle().GetValue52(), StringTable.GetString(1522676150));
        writer.WriteValue(stream, GetTextStyleRef());
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad074, GetVerticalJustification(), StringTable.GetString(1522676150));
        // The fill point coordinates use codes 210, 220 and 230.
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad210, GetFill().GetX(), StringTable.GetString(1522676150));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad220, GetFill().GetY(), StringTable.GetString(1522676150));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad230, GetFill().GetZ(), StringTable.GetString(1522676150));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad280, GetLockState(), StringTable.GetString(1522676150));
        // Nested MText output is optional and sits between the lock state and the extended data;
        // the extended data closes the entity.
        if (GetExtensionData() != null)
        {
            GetExtensionData().WriteEntityData(writer, stream);
        }
        writer.WriteExtendedData(stream, GetHeader());
    }
}
