/*
 * Stores the data of an entity typed as WIPEOUT, mostly as typed entry objects behind paired
 * getters and setters, plus two extents, an insertion point, an origin and a list of 2D boundary
 * points, and writes it out as DXF group pairs. WriteEntityData writes the common entity data
 * first, then a subclass marker pair, then the stored values in a fixed order ending with every
 * boundary point and the extended data, so reordering those calls changes the output sequence.
 * AcceptPrimary routes visitors to VisitEntity28.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// Wipeout entity
/// </summary>
internal partial class CadWipeoutEntity : CadEntity5
{
    private List<CadPoint2D> m_points;
    private CadPoint2D m_origin;
    private CadPoint m_minExtent;
    private CadPoint2D m_clipOrigin;
    private CadPoint m_maxExtent;
    private CadPoint m_insertPoint;

    /// <summary>
    /// Initializes a new instance of the <see cref="CadWipeoutEntity"/> class.
    /// </summary>
    public CadWipeoutEntity()
    {
        // Only the entity type and an empty point list are set here; every other value keeps its
        // default until its setter runs.
        SetEntityType(CadEntityTypeName.WIPEOUT);
        m_points = new List<CadPoint2D>();
    }

    public CadBoolEntry GetExtrusion()
    {
        return m_extrusion;
    }

    public void SetExtrusion(CadBoolEntry value)
    {
        m_extrusion = value;
    }

    public CadShortEntry GetFillColor()
    {
        return m_fillColor;
    }

    public void SetFillColor(CadShortEntry value)
    {
        m_fillColor = value;
    }

    public CadShortEntry GetBoundary()
    {
        return m_boundary;
    }

    public void SetBoundary(CadShortEntry value)
    {
        m_boundary = value;
    }

    public CadInt32EntityProperty GetColor()
    {
        return m_color;
    }

    public void SetColor(CadInt32EntityProperty value)
    {
        m_color = value;
    }

    /// <summary>
    /// Gets the points
    /// </summary>
    /// <returns>The point list.</returns>
    public List<CadPoint2D> GetPoints()
    {
        return m_points;
    }

    /// <summary>
    /// Sets the points
    /// </summary>
    /// <param name="value">The point list.</param>
    public void SetPoints(List<CadPoint2D> value)
    {
        m_points = value;
    }

    public CadInt32EntityProperty GetScale()
    {
        return m_scale;
    }

    public void SetScale(CadInt32EntityProperty value)
    {
        m_scale = value;
    }

    public CadShortEntry GetTint()
    {
        return m_tint;
    }

    public void SetTint(CadShortEntry value)
    {
        m_tint = value;
    }

    public CadShortEntry GetShade()
    {
        return m_shade;
    }

    public void SetShade(CadShortEntry value)
    {
        m_shade = value;
    }

    public CadShortEntry GetFlags()
    {
        return m_flags;
    }

    public void SetFlags(CadShortEntry value)
    {
        m_flags = value;
    }

    public CadStringEntry GetText()
    {
        return m_text;
    }

    public void SetText(CadStringEntry value)
    {
        m_text = value;
    }

    public CadStringEntry GetLabel2()
    {
        return m_label;
    }

    /// <summary>
    /// Writes m_label, the same field GetLabel2 reads.
    /// </summary>
    public void SetLabel(CadStringEntry value)
    {
        m_label = value;
    }

    public CadShortEntry GetBrightness()
    {
        return m_brightness;
    }

    public void SetBrightness(CadShortEntry value)
    {
        m_brightness = value;
    }

    public CadPoint2D GetOrigin()
    {
        return m_origin;
    }

    public void SetOrigin(CadPoint2D value)
    {
        m_origin = value;
    }

    public CadPoint GetMinExtent()
    {
        return m_minExtent;
    }

    public void SetMinExtent(CadPoint value)
    {
        m_minExtent = value;
    }

    public CadPoint GetMaxExtent()
    {
        return m_maxExtent;
    }

    public void SetMaxExtent(CadPoint value)
    {
        m_maxExtent = value;
    }

    /// <summary>
    /// Gets the insertion point.
    /// </summary>
    /// <returns></returns>
    public CadPoint GetInsertPoint()
    {
        return m_insertPoint;
    }

    /// <summary>
    /// Sets the insertion point.
    /// </summary>
    /// <param name="value"></param>
    public void SetInsertPoint(CadPoint value)
    {
        m_insertPoint = value;
    }

    /// <summary>
    /// The clip origin is held in memory only; WriteEntityData emits no pair for it.
    /// </summary>
    internal CadPoint2D GetClipOrigin()
    {
        return m_clipOrigin;
    }

    internal void SetClipOrigin(CadPoint2D value)
    {
        m_clipOrigin = value;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="visitor"></param>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity28(this);
    }

    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer container)
    {
        // Common entity data goes out first so that the subclass pairs below follow it.
        WriteEntity(writer, container, string.Empty, false);
        // Runtime type test: an instance whose actual type is CadDimension, or derives from it,
        // gets the first value under the same key; every other instance gets the second.
        if (this is CadDimension)
        {
            writer.WritePair(container, StringTable.GetString(1522881431), StringTable.GetString(1522676922), CadAcadVersion.NONE, 3, 1);
        }
        else
        {
            writer.WritePair(container, StringTable.GetString(1522881431), StringTable.GetString(1522676884), CadAcadVersion.NONE, 3, 1);
        }
        writer.WriteValue(container, GetColor());
        // Each 3D point is written as X, Y and Z in turn, min extent, then max extent, then
        // insertion point; the origin after them is 2D and contributes only X and Y.
        writer.WriteValue(container, GetMinExtent().GetXSource());
        writer.WriteValue(container, GetMinExtent().GetYSource());
        writer.WriteValue(container, GetMinExtent().GetZAttribute());
        writer.WriteValue(container, GetMaxExtent().GetXSource());
        writer.WriteValue(container, GetMaxExtent().GetYSource());
        writer.WriteValue(container, GetMaxExtent().GetZAttribute());
        writer.WriteValue(container, GetInsertPoint().GetXSource());
        writer.WriteValue(container, GetInsertPoint().GetYSource());
        writer.WriteValue(container, GetInsertPoint().GetZAttribute());
        writer.WriteValue(container, GetOrigin().GetXSource());
        writer.WriteValue(container, GetOrigin().GetYSource());
        writer.WriteValue(container, GetLabel2());
        writer.WriteValue(container, GetBrightness());
        writer.WriteValue(container, GetTint());
        writer.WriteValue(container, GetBoundary());
        writer.WriteValue(container, GetShade());
        writer.WriteValue(container, GetFlags());
        writer.WriteValue(container, GetText());
        writer.WriteValue(container, GetFillColor());
        writer.WriteValue(container, GetScale());
        // Every boundary point becomes two pairs, group code 14 with X and then 24 with Y; for
        // points (0,0) and (10,5) the output is 14/0, 24/0, 14/10, 24/5, and an empty list writes
        // none.
        foreach (CadPoint2D point in GetPoints())
        {
            writer.WritePair(container, 14.ToString(), point.GetX(), CadAcadVersion.NONE, 3, 1);
            writer.WritePair(container, 24.ToString(), point.GetY(), CadAcadVersion.NONE, 3, 1);
        }
        // Extended data from the header closes the entity, after all points.
        writer.WriteExtendedData(container, GetHeader());
    }
}
