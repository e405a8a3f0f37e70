/*
 * Models a four-corner 3D face whose corners are CadPoints bound to group codes 10–13, 20–23 and
 * 30–33, plus a code-70 edge-flag entry. The parameterless constructor creates these and registers
 * them with the entity. The four-point constructor runs it first and then copies each given
 * coordinate into the existing points. WriteEntityData reads the same corner points and flag entry
 * back out in code order, and CopyFrom makes this face share another face's points and flag entry.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// 3D face entity
/// </summary>
[Label]
internal sealed partial class CadFace3D : CadEntity5
{
    private CadPoint mFirstPoint;
    private CadPoint mFourthPoint;
    private CadPoint mSecondPoint;
    private CadPoint mThirdPoint;

    public CadFace3D()
    {
        // Corner n uses codes 10+n-1, 20+n-1 and 30+n-1, so the third corner binds 12, 22 and 32.
        mFirstPoint = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        mSecondPoint = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        mThirdPoint = new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032);
        mFourthPoint = new CadPoint(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033);
        mFirstPoint.SaveTo(StringTable.GetString(1522675853), this);
        mSecondPoint.SaveTo(StringTable.GetString(1522675853), this);
        mThirdPoint.SaveTo(StringTable.GetString(1522675853), this);
        mFourthPoint.SaveTo(StringTable.GetString(1522675853), this);
        // Edge flags start at 0 until SetEdgeFlags or a copy changes them.
        mVerticesFlags = new CadShortEntry(CadEntityAttribute.Cad070, AttributeDataKind.Short, (short)0);
        AddEntity(StringTable.GetString(1522675853), mVerticesFlags);
        SetEntityType(CadConsts.CadEntityTypeName.FACE3D);
    }

    public CadFace3D(CadPoint firstP, CadPoint secondP, CadPoint thirdP, CadPoint fourthP)
        : this()
    {
        // Every point is checked before any coordinate is copied, so a null fourth point leaves
        // all four corners at their defaults.
        if (firstP == null)
            throw new System.ArgumentNullException(StringTable.GetString(1522676594));
        if (secondP == null)
            throw new System.ArgumentNullException(StringTable.GetString(1522676583));
        if (thirdP == null)
            throw new System.ArgumentNullException(StringTable.GetString(1522676584));
        if (fourthP == null)
            throw new System.ArgumentNullException(StringTable.GetString(1522676573));

        // Values are copied into the points made by this(), so the caller's CadPoint objects are
        // not held by the face.
        GetCorner1().GetXSource().SetValue(firstP.GetX());
        GetCorner1().GetYSource().SetValue(firstP.GetY());
        GetCorner1().GetZAttribute().SetValue(firstP.GetZ());
        GetCorner2().GetXSource().SetValue(secondP.GetX());
        GetCorner2().GetYSource().SetValue(secondP.GetY());
        GetCorner2().GetZAttribute().SetValue(secondP.GetZ());
        GetCorner3().GetXSource().SetValue(thirdP.GetX());
        GetCorner3().GetYSource().SetValue(thirdP.GetY());
        GetCorner3().GetZAttribute().SetValue(thirdP.GetZ());
        GetCorner4().GetXSource().SetValue(fourthP.GetX());
        GetCorner4().GetYSource().SetValue(fourthP.GetY());
        GetCorner4().GetZAttribute().SetValue(fourthP.GetZ());
    }

    public short GetEdgeFlags()
    {
        return mVerticesFlags.GetValue52();
    }

    public void SetEdgeFlags(short value)
    {
        mVerticesFlags.SetValue(value);
    }

    public CadPoint GetCorner1()
    {
        return mFirstPoint;
    }

    public void SetCorner1(CadPoint value)
    {
        // Only the field is replaced; the new point is not registered through SaveTo the way the
        // constructor's points are.
        mFirstPoint = value;
    }

    public CadPoint GetCorner4()
    {
        return mFourthPoint;
    }

    public void SetCorner4(CadPoint value)
    {
        mFourthPoint = value;
    }

    public CadPoint GetCorner2()
    {
        return mSecondPoint;
    }

    public void SetCorner2(CadPoint value)
    {
        mSecondPoint = value;
    }

    public CadPoint GetCorner3()
    {
        return mThirdPoint;
    }

    public void SetCorner3(CadPoint value)
    {
        mThirdPoint = value;
    }

    #region Overrides

    /// <summary>
    /// Reports the Face3D kind whatever the corner values are.
    /// </summary>
    public override EntityKind GetRule()
    {
        return EntityKind.Face3D;
    }

    internal override void CopyFrom(CadDocumentBase cadEntity)
    {
        base.CopyFrom(cadEntity);

        // A source that is not a CadFace3D gets only the base copy.
        CadFace3D entity = cadEntity as CadFace3D;

        if (entity != null)
        {
            // References are copied, not point values, so afterwards both faces share the same
            // corner and flag objects, and a SetValue through one shows in the other.
            this.mFirstPoint = entity.mFirstPoint;
            this.mSecondPoint = entity.mSecondPoint;
            this.mVerticesFlags = entity.mVerticesFlags;
            this.mThirdPoint = entity.mThirdPoint;
            this.mFourthPoint = entity.mFourthPoint;
        }
    }

    internal override void WriteEntityData(CadDxfWriter dxfFile, StreamContainer stream)
    {
        // The entity header is written first, then the subclass marker, then the twelve corner
        // coordinates in corner order and code order, then the code-70 flags, and finally extended
        // data.
        WriteEntity(dxfFile, stream, StringTable.GetString(1522677107), false);
        dxfFile.WriteValue(stream, StringTable.GetString(1522881431), StringTable.GetString(1522675853), CadConsts.CadAcadVersion.NONE, 3, 1);
        // The integer's ToString gives the group code text, here "10".
        dxfFile.WriteValue(stream, 10.ToString(), GetCorner1().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        dxfFile.WriteValue(stream, 20.ToString(), GetCorner1().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        dxfFile.WriteValue(stream, 30.ToString(), GetCorner1().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);

        dxfFile.WriteValue(stream, 11.ToString(), GetCorner2().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        dxfFile.WriteValue(stream, 21.ToString(), GetCorner2().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        dxfFile.WriteValue(stream, 31.ToString(), GetCorner2().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);

        dxfFile.WriteValue(stream, 12.ToString(), GetCorner3().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        dxfFile.WriteValue(stream, 22.ToString(), GetCorner3().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        dxfFile.WriteValue(stream, 32.ToString(), GetCorner3().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);

        dxfFile.WriteValue(stream, 13.ToString(), GetCorner4().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        dxfFile.WriteValue(stream, 23.ToString(), GetCorner4().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        dxfFile.WriteValue(stream, 33.ToString(), GetCorner4().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);

        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad070, GetEdgeFlags(), StringTable.GetString(1522675853));
        dxfFile.WriteExtendedData(stream, GetHeader());
    }
    #endregion Overrides
}
