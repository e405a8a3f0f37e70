/*
 * Holds the four values of a RASTERVARIABLES CAD object as plain get/set properties over private
 * fields. Each property carries a CadInt or CadShort attribute that pairs it with an entity
 * attribute code and the "AcDbRasterVariables" marker and flags it MustHave. Only ClassVersion is
 * an int; the other three are shorts.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// RASTERVARIABLES object.
/// </summary>
internal sealed class CadRasterVariablesObject : CadBaseObject
{
    private int classVersion;
    private short displayFlags;
    private short imageQuality;
    private short unitsCode;

    public CadRasterVariablesObject()
    {
        // The type name is set in the constructor, so an instance reports RASTERVARIABLES from the
        // moment it is created.
        SetTypeName(CadObjectTypeName.RASTERVARIABLES);
    }

    [CadInt(CadEntityAttribute.Cad090, CadParameterType.MustHave, "AcDbRasterVariables")]
    public int ClassVersion
    {
        get { return classVersion; }
        set { classVersion = value; }
    }

    [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbRasterVariables")]
    public short DisplayFlags
    {
        get { return displayFlags; }
        set { displayFlags = value; }
    }

    [CadShort(CadEntityAttribute.Cad071, CadParameterType.MustHave, "AcDbRasterVariables")]
    public short ImageQuality
    {
        get { return imageQuality; }
        set { imageQuality = value; }
    }

    [CadShort(CadEntityAttribute.Cad072, CadParameterType.MustHave, "AcDbRasterVariables")]
    public short UnitsCode
    {
        get { return unitsCode; }
        set { unitsCode = value; }
    }

    /// <summary>
    /// This object type matches the type name set in the constructor and should be kept in step
    /// with it.
    /// </summary>
    internal override AcDbObjectType GetObjectType()
    {
        return AcDbObjectType.RASTERVARIABLES;
    }
}
