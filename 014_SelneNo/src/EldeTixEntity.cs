/*
 * Image entity for the DXF writer. Its state lives in typed attribute entries (version, size,
 * handles, display flags, clip settings, brightness, contrast, fade), in three CadPoint values for
 * the insertion point and the U and V vectors, all registered on the entity when it is built, and
 * in a plain list of clip vertices. The public constructor fills these from an EldeTixDefEntity
 * and three points, and the accessors read and write the entries. WriteEntityData emits them as
 * numbered group codes after the common entity data, and makes up a two-corner clip boundary when
 * the clip mode is 1 and no vertex count is set.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using CadConsts = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class EldeTixEntity : CadEntity7
{
    private CadPoint insertionPoint;
    private CadPoint uVector;
    private CadPoint vVector;
    private List<CadPoint2D> clipVertices;

    internal EldeTixEntity()
    {
        SetEntityType(CadConsts.CadEntityTypeName.IMAGE);
        // Each factory-built attribute is cast to the entry type expected for its group code, so
        // the code-to-type pairing here must match what aseg returns or the cast throws
        // InvalidCastException.
        beds = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090, this, StringTable.GetString(1522676884));
        // Each point binds three group codes, X in the 10s, Y in the 20s and Z in the 30s, and
        // SaveTo registers it on this entity; the public constructor later sets coordinates on
        // these same objects rather than replacing them.
        insertionPoint = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        insertionPoint.SaveTo(StringTable.GetString(1522676884), this);
        uVector = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        uVector.SaveTo(StringTable.GetString(1522676884), this);
        vVector = new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032);
        vVector.SaveTo(StringTable.GetString(1522676884), this);
        bedl = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad013, this, StringTable.GetString(1522676884));
        bedm = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad023, this, StringTable.GetString(1522676884));
        bedj = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad340, this, StringTable.GetString(1522676884));
        // Display flags, brightness, contrast and fade are built directly instead of through the
        // factory; bedn is registered at once, while the last three are registered only at the end
        // of the constructor.
        bedn = new CadShortEntry(CadEntityAttribute.Cad070);
        AddEntity(StringTable.GetString(1522676884), bedn);
        bedo = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad280, this, StringTable.GetString(1522676884));
        // Brightness and contrast start at 50 and fade at 0 until a setter changes them.
        bedp = new CadShortEntry(CadEntityAttribute.Cad281, AttributeDataKind.None, 50);
        bedq = new CadShortEntry(CadEntityAttribute.Cad282, AttributeDataKind.None, 50);
        bedr = new CadShortEntry(CadEntityAttribute.Cad283, AttributeDataKind.None, 0);
        bedk = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad360, this, StringTable.GetString(1522676884));
        bedt = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad071, this, StringTable.GetString(1522676884));
        bedu = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad091, this, StringTable.GetString(1522676884));
        // Clip vertices start as an empty list that is not linked to the vertex count held in
        // bedu.
        clipVertices = new List<CadPoint2D>();
        bedw = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad290, this, StringTable.GetString(1522676884));
        AddEntity(StringTable.GetString(1522676884), bedp);
        AddEntity(StringTable.GetString(1522676884), bedq);
        AddEntity(StringTable.GetString(1522676884), bedr);
    }

    public EldeTixEntity(EldeTixDefEntity fileData, CadPoint modelPoint, CadPoint uPoint, CadPoint vPoint) : this()
    {
        // All arguments are checked before anything is set: a null definition or point, or a
        // definition whose GetLayerName is null or empty, throws with a message taken from
        // StringTable.
        if (fileData == null)
            throw new ArgumentNullException(StringTable.GetString(1522673800));
        if (string.IsNullOrEmpty(fileData.GetLayerName()))
            throw new ArgumentException(StringTable.GetString(1522674557));
        if (modelPoint == null)
            throw new ArgumentNullException(StringTable.GetString(1522674504));
        if (uPoint == null)
            throw new ArgumentNullException(StringTable.GetString(1522674493));
        if (vPoint == null)
            throw new ArgumentNullException(StringTable.GetString(1522674470));

        // Coordinates are set component by component on the existing points, which keeps the
        // objects registered by the parameterless constructor in place.
        GetInsertionPoint().GetXSource().SetValue(modelPoint.GetX());
        GetInsertionPoint().GetYSource().SetValue(modelPoint.GetY());
        GetInsertionPoint().GetZAttribute().SetValue(modelPoint.GetZ());

        GetUVector().GetXSource().SetValue(uPoint.GetX());
        GetUVector().GetYSource().SetValue(uPoint.GetY());
        GetUVector().GetZAttribute().SetValue(uPoint.GetZ());

        GetVVector().GetXSource().SetValue(vPoint.GetX());
        GetVVector().GetYSource().SetValue(vPoint.GetY());
        GetVVector().GetZAttribute().SetValue(vPoint.GetZ());

        // The definition's GetLayerName value becomes the image definition handle written under
        // code 340, and its GetPrimaryX and GetPrimaryY become the width and height written under
        // 13 and 23.
        SetImageDefinitionHandle(fileData.GetLayerName());
        SetWidth(fileData.GetPrimaryX());
        SetHeight(fileData.GetPrimaryY());


        // With clip mode 1, WriteEntityData writes a default rectangle for as long as
        // GetClipVertexCount returns 0.
        SetClipMode(1);
        SetDisplayFlags(7);
    }

    public bool IsClippingEnabled()
    {
        return bedw.GetValue52();
    }

    public void SetClippingEnabled(bool value)
    {
        bedw.SetValue(value);
    }

    public List<CadPoint2D> GetClipVertices()
    {
        return clipVertices;
    }

    /// <summary>
    /// The list is stored by reference and SetClipVertexCount is not updated here; WriteEntityData
    /// writes that count and then every vertex in the list, so callers have to keep the two equal.
    /// </summary>
    public void SetClipVertices(List<CadPoint2D> value)
    {
        clipVertices = value;
    }

    public int GetClipVertexCount()
    {
        return bedu.GetValue52();
    }

    /// <summary>
    /// A non-zero count stops WriteEntityData from writing the default rectangle under clip mode 1
    /// and makes it write the vertex list instead.
    /// </summary>
    public void SetClipVertexCount(int value)
    {
        bedu.SetValue(value);
    }

    public short GetClipMode()
    {
        return bedt.GetValue52();
    }

    public void SetClipMode(short value)
    {
        bedt.SetValue(value);
    }

    public int GetVersion()
    {
        return beds.GetValue52();
    }

    public void SetVersion(int value)
    {
        beds.SetValue(value);
    }

    public short GetBrightness()
    {
        return bedp.GetValue52();
    }

    public void SetBrightness(short value)
    {
        bedp.SetValue(value);
    }

    public short GetContrast()
    {
        return bedq.GetValue52();
    }

    public void SetContrast(short value)
    {
        bedq.SetValue(value);
    }

    public short GetFade()
    {
        return bedr.GetValue52();
    }

    public void SetFade(short value)
    {
        bedr.SetValue(value);
    }

    public short GetDisplayFlags()
    {
        return bedn.GetValue52();
    }

    public void SetDisplayFlags(short value)
    {
        bedn.SetValue(value);
    }

    public short GetClipBoundaryType()
    {
        return bedo.GetValue52();
    }

    public void SetClipBoundaryType(short value)
    {
        bedo.SetValue(value);
    }

    public string GetImageDictionaryHandle()
    {
        return bedk.GetValue52();
    }

    public void SetImageDictionaryHandle(string value)
    {
        bedk.SetValue(value);
    }

    public string GetImageDefinitionHandle()
    {
        return bedj.GetValue52();
    }

    public void SetImageDefinitionHandle(string value)
    {
        bedj.SetValue(value);
    }

    public CadPoint GetInsertionPoint()
    {
        return insertionPoint;
    }

    /// <summary>
    /// Replacing the point changes the object that WriteEntityData reads; the new point is not
    /// passed to SaveTo here.
    /// </summary>
    public void SetInsertionPoint(CadPoint value)
    {
        insertionPoint=value;
    }

    public double GetWidth()
    {
        return bedl.GetValue52();
    }

    public void SetWidth(double value)
    {
        bedl.SetValue(value);
    }

    public double GetHeight()
    {
        return bedm.GetValue52();
    }

    public void SetHeight(double value)
    {
        bedm.SetValue(value);
    }

    public CadPoint GetUVector()
    {
        return uVector;
    }

    public void SetUVector(CadPoint value)
    {
        uVector=value;
    }

    public CadPoint GetVVector()
    {
        return vVector;
    }

    public void SetVVector(CadPoint value)
    {
        vVector=value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity43(this);
    }

    /// <summary>
    /// Writes the common entity data first, then a pair of StringTable strings, then the image
    /// fields in the order 90, 10 to 32, 13, 23, 340, 70, 280 to 283, 290, 360, 71, 91 and the
    /// 14/24 vertex pairs, and ends with extended data from GetHeader.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter cadWriter, StreamContainer streamWriter)
    {
        WriteEntity(cadWriter, streamWriter, string.Empty, false);

        cadWriter.cmfj(streamWriter, StringTable.GetString(1522881431), StringTable.GetString(1522676884), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Fields that have a CadEntityAttribute go through WriteAttribute with the entity's
        // EntityTable, while coordinates, size and the 340 handle go through cmfj with the group
        // code passed as text.
        cadWriter.WriteAttribute(EntityTable, streamWriter, CadEntityAttribute.Cad090, GetVersion(), StringTable.GetString(1522676884));
        cadWriter.cmfj(streamWriter, 10.ToString(), GetInsertionPoint().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        cadWriter.cmfj(streamWriter, 20.ToString(), GetInsertionPoint().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        cadWriter.cmfj(streamWriter, 30.ToString(), GetInsertionPoint().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);

        cadWriter.cmfj(streamWriter, 11.ToString(), GetUVector().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        cadWriter.cmfj(streamWriter, 21.ToString(), GetUVector().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        cadWriter.cmfj(streamWriter, 31.ToString(), GetUVector().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);

        cadWriter.cmfj(streamWriter, 12.ToString(), GetVVector().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        cadWriter.cmfj(streamWriter, 22.ToString(), GetVVector().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        cadWriter.cmfj(streamWriter, 32.ToString(), GetVVector().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);

        cadWriter.cmfj(streamWriter, 13.ToString(), GetWidth(), CadConsts.CadAcadVersion.NONE, 3, 1);
        cadWriter.cmfj(streamWriter, 23.ToString(), GetHeight(), CadConsts.CadAcadVersion.NONE, 3, 1);

        cadWriter.cmfj(streamWriter, 340.ToString(), GetImageDefinitionHandle(), CadConsts.CadAcadVersion.NONE, 3, 1);
        cadWriter.WriteAttribute(EntityTable, streamWriter, CadEntityAttribute.Cad070, GetDisplayFlags(), StringTable.GetString(1522676884));
        cadWriter.WriteAttribute(EntityTable, streamWriter, CadEntityAttribute.Cad280, GetClipBoundaryType(), StringTable.GetString(1522676884));
        cadWriter.WriteAttribute(EntityTable, streamWriter, CadEntityAttribute.Cad281, GetBrightness(), StringTable.GetString(1522676884));
        cadWriter.WriteAttribute(EntityTable, streamWriter, CadEntityAttribute.Cad282, GetContrast(), StringTable.GetString(1522676884));
        cadWriter.WriteAttribute(EntityTable, streamWriter, CadEntityAttribute.Cad283, GetFade(), StringTable.GetString(1522676884));
        cadWriter.WriteAttribute(EntityTable, streamWriter, CadEntityAttribute.Cad290, IsClippingEnabled(), StringTable.GetString(1522676884));
        cadWriter.WriteAttribute(EntityTable, streamWriter, CadEntityAttribute.Cad360, GetImageDictionaryHandle(), StringTable.GetString(1522676884));
        cadWriter.WriteAttribute(EntityTable, streamWriter, CadEntityAttribute.Cad071, GetClipMode(), StringTable.GetString(1522676884));
        // Default boundary: the count is written as 2 and two corners follow, the first at (-0.5,
        // -0.5) and the second at (width - 0.5, height - 0.5); for a 640 by 480 image the corners
        // are (-0.5, -0.5) and (639.5, 479.5).
        if (GetClipMode() == 1 && GetClipVertexCount() == 0)
        {
            cadWriter.WriteAttribute(EntityTable, streamWriter, CadEntityAttribute.Cad091, 2, StringTable.GetString(1522676884));

            CadPoint2D boundaryPoint1 = new CadPoint2D(-0.5, -0.5);
            CadPoint2D boundaryPoint2 = new CadPoint2D(GetWidth() - 0.5, GetHeight() - 0.5);

            cadWriter.cmfj(streamWriter, 14.ToString(), boundaryPoint1.GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            cadWriter.cmfj(streamWriter, 24.ToString(), boundaryPoint1.GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
            cadWriter.cmfj(streamWriter, 14.ToString(), boundaryPoint2.GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            cadWriter.cmfj(streamWriter, 24.ToString(), boundaryPoint2.GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        else
        {
            // If the clip mode is not 1 or a count is set, the stored count is written, followed
            // by an X under 14 and a Y under 24 for each listed vertex, whatever the count says.
            cadWriter.WriteAttribute(EntityTable, streamWriter, CadEntityAttribute.Cad091, GetClipVertexCount(), StringTable.GetString(1522676884));
            foreach (CadPoint2D boundaryPoints in GetClipVertices())
            {
                cadWriter.cmfj(streamWriter, 14.ToString(), boundaryPoints.GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
                cadWriter.cmfj(streamWriter, 24.ToString(), boundaryPoints.GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
            }
        }

        // Extended data from GetHeader is always written last, after the boundary.
        cadWriter.WriteExtendedData(streamWriter, GetHeader());
    }
}
