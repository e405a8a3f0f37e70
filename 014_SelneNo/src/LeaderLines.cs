/*
 * Holds a CAD entity made of four corner points, two boolean flags, an integer count, a double
 * value, a short entry and extended data, and writes them to a DXF stream as group-code pairs. The
 * constructor creates each value for its group-code attribute and registers each corner with this
 * entity. WriteEntityData emits them in a fixed order between an opening 302 string and a closing
 * 303 string. The first two corners are always written; the third and fourth are written only when
 * their own check passes.
 */
using System.Globalization;

using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class LeaderLines : CadEntity5
{
    /// <summary>
    /// Written under group codes 10, 20 and 30, and always emitted.
    /// </summary>
    private CadPoint firstCorner;

    /// <summary>
    /// Written by its own sfj method, after the scalar values and before the cesw entry.
    /// </summary>
    private CadExtendedData extendedData;

    /// <summary>
    /// Written under group codes 11, 21 and 31, and always emitted.
    /// </summary>
    private CadPoint secondCorner;

    /// <summary>
    /// Written under group codes 12, 22 and 32, only when cdaz().tvv() on this point returns true.
    /// </summary>
    private CadPoint thirdCorner;

    /// <summary>
    /// Written under group codes 13, 23 and 33, under the same condition as the third corner.
    /// </summary>
    private CadPoint fourthCorner;

    /// <summary>
    /// Initializes a new instance of the <see cref="LeaderLines" /> class.
    /// </summary>
    public LeaderLines()
    {
        // cesr backs IsPlanar and SetPlanar and is written under code 290; cess backs IsClosed and
        // SetClosed and is written under code 291.
        cesr = (CadBoolEntry)CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad290);
        cess = (CadBoolEntry)CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad291);
        firstCorner = new CadPoint();
        // The three attributes give the group codes for this point's X, Y and Z parts.
        firstCorner = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        // All four corners are registered with this entity under the same StringTable key.
        firstCorner.SaveTo(StringTable.GetString(1522673726), this);
        secondCorner = new CadPoint();
        secondCorner = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        secondCorner.SaveTo(StringTable.GetString(1522673726), this);
        thirdCorner = new CadPoint();
        thirdCorner = new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032);
        thirdCorner.SaveTo(StringTable.GetString(1522673726), this);
        fourthCorner = new CadPoint();
        fourthCorner = new CadPoint(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033);
        fourthCorner.SaveTo(StringTable.GetString(1522673726), this);
        // ceso holds the vertex count (code 90), cesp the value read by GetThickness12 (code 40),
        // and cesw the entry returned by GetHandle.
        ceso = (CadInt32EntityProperty)CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad090);
        cesp = (CadDoubleProperty)CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad040);
        cesw = (CadShortEntry)CadAttributeFactory.CreateEntity(CadEntityAttribute.Cad271);
        extendedData = new CadExtendedData();
    }

    /// <summary>
    /// Returns the short entry created for Cad271; WriteEntityData passes it to writer.WriteValue
    /// rather than to cmfj with an explicit code.
    /// </summary>
    public CadShortEntry GetHandle()
    {
        return cesw;
    }

    public void SetHandle(CadShortEntry value)
    {
        cesw = value;
    }

    public bool IsClosed()
    {
        return cess.diqf();
    }

    public void SetClosed(bool value)
    {
        cess.diqg(value);
    }

    public bool IsPlanar()
    {
        return cesr.diqf();
    }

    public void SetPlanar(bool value)
    {
        cesr.diqg(value);
    }

    public CadPoint GetFourthCorner()
    {
        return fourthCorner;
    }

    public void SetFourthCorner(CadPoint value)
    {
        fourthCorner = value;
    }

    public CadPoint GetThirdCorner()
    {
        return thirdCorner;
    }

    public void SetThirdCorner(CadPoint value)
    {
        thirdCorner = value;
    }

    public CadPoint GetSecondCorner()
    {
        return secondCorner;
    }

    public void SetSecondCorner(CadPoint value)
    {
        secondCorner = value;
    }

    public CadPoint GetFirstCorner()
    {
        return firstCorner;
    }

    public void SetFirstCorner(CadPoint value)
    {
        firstCorner = value;
    }

    public CadExtendedData GetExtendedData()
    {
        return extendedData;
    }

    public void SetExtendedData(CadExtendedData value)
    {
        extendedData = value;
    }

    /// <summary>
    /// The count is stored, not derived from the corners, so code 90 keeps whatever was set even
    /// when the third or fourth corner is skipped.
    /// </summary>
    public int GetVertexCount()
    {
        return ceso.diqf();
    }

    public void SetVertexCount(int value)
    {
        ceso.diqg(value);
    }

    public double GetThickness12()
    {
        return cesp.diqf();
    }

    /// <summary>
    /// Writes the same cesp value that GetThickness12 reads.
    /// </summary>
    public void SetThickness(double value)
    {
        cesp.diqg(value);
    }

    /// <summary>
    /// Group codes are formatted with the invariant culture, so 302 always becomes the text "302"
    /// whatever the current culture is.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        writer.cmfj(stream, 302.ToString(CultureInfo.InvariantCulture), StringTable.GetString(1522673684), CadAcadVersion.NONE, 3, 1);

        writer.cmfj(stream, 290.ToString(CultureInfo.InvariantCulture), IsPlanar(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 291.ToString(CultureInfo.InvariantCulture), IsClosed(), CadAcadVersion.NONE, 3, 1);

        writer.cmfj(stream, 10.ToString(CultureInfo.InvariantCulture), GetFirstCorner().cdav(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 20.ToString(CultureInfo.InvariantCulture), GetFirstCorner().cdax(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 30.ToString(CultureInfo.InvariantCulture), GetFirstCorner().GetZ(), CadAcadVersion.NONE, 3, 1);

        writer.cmfj(stream, 11.ToString(CultureInfo.InvariantCulture), GetSecondCorner().cdav(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 21.ToString(CultureInfo.InvariantCulture), GetSecondCorner().cdax(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 31.ToString(CultureInfo.InvariantCulture), GetSecondCorner().GetZ(), CadAcadVersion.NONE, 3, 1);

        // When the check fails, all three of this corner's codes are left out, so a reader sees
        // only the first two corners.
        if (GetThirdCorner().cdaz().tvv())
        {
            writer.cmfj(stream, 12.ToString(CultureInfo.InvariantCulture), GetThirdCorner().cdav(), CadAcadVersion.NONE, 3, 1);
            writer.cmfj(stream, 22.ToString(CultureInfo.InvariantCulture), GetThirdCorner().cdax(), CadAcadVersion.NONE, 3, 1);
            writer.cmfj(stream, 32.ToString(CultureInfo.InvariantCulture), GetThirdCorner().GetZ(), CadAcadVersion.NONE, 3, 1);
        }

        if (GetFourthCorner().cdaz().tvv())
        {
            writer.cmfj(stream, 13.ToString(CultureInfo.InvariantCulture), GetFourthCorner().cdav(), CadAcadVersion.NONE, 3, 1);
            writer.cmfj(stream, 23.ToString(CultureInfo.InvariantCulture), GetFourthCorner().cdax(), CadAcadVersion.NONE, 3, 1);
            writer.cmfj(stream, 33.ToString(CultureInfo.InvariantCulture), GetFourthCorner().GetZ(), CadAcadVersion.NONE, 3, 1);
        }

        writer.cmfj(stream, 90.ToString(CultureInfo.InvariantCulture), GetVertexCount(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 40.ToString(CultureInfo.InvariantCulture), GetThickness12(), CadAcadVersion.NONE, 3, 1);

        // Extended data follows code 40 and comes before the handle entry.
        GetExtendedData().sfj(writer, stream);
        writer.WriteValue(stream, GetHandle());

        // The closing 303 string must stay the last write, so the entity's data sits between the
        // 302 and 303 markers.
        writer.cmfj(stream, 303.ToString(CultureInfo.InvariantCulture), StringTable.GetString(1522944722), CadAcadVersion.NONE, 3, 1);
    }
}
