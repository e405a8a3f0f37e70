/*
 * Models a DXF RASTERVARIABLES object. The constructor sets the object type, starts an empty
 * entries list and creates attribute objects for CadEntityAttribute Cad090, Cad070, Cad071 and
 * Cad072. Each version or flag accessor reads or writes through its attribute object.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Represents RasterVariables object properties
/// </summary>
[Label]
internal sealed partial class RasterVariablesRecord : CadEntity8
{
    private List<KeyValuePair<CadEntityAttribute, CadObjectBase>> entries;

    /// <summary>
    /// Initializes a new instance of the <see cref="RasterVariablesRecord"/> class.
    /// </summary>
    public RasterVariablesRecord()
    {
        SetObjectType(CadConsts.CadObjectTypeName.RASTERVARIABLES);
        // Entries start as an empty list, so GetEntries returns non-null until SetEntries stores
        // another value.
        SetEntries(new List<KeyValuePair<CadEntityAttribute, CadObjectBase>>());

        // Each attribute object is created bound to this entity with an empty string and cast to
        // its value type: version holds an int, and the three flag sets hold shorts.
        version = (CadInt32EntityProperty)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad090, this, string.Empty);
        displayFlags = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad070, this, string.Empty);
        imageFlags = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad071, this, string.Empty);
        clipFlags = (CadShortEntry)CadAttributeFactory.CreateAttribute(CadEntityAttribute.Cad072, this, string.Empty);
    }

    #region Properties

    public List<KeyValuePair<CadEntityAttribute, CadObjectBase>> GetEntries()
    {
        return this.entries;
    }

    public void SetEntries(List<KeyValuePair<CadEntityAttribute, CadObjectBase>> value)
    {
        // The list is stored as given, so later changes to it show through GetEntries.
        this.entries = value;
    }
    #endregion

    #region DXF Properties

    public int GetVersion()
    {
        return this.version.GetValue52();
    }

    public void SetVersion(int value)
    {
        this.version.SetValue(value);
    }

    public short GetDisplayFlags()
    {
        return this.displayFlags.GetValue52();
    }

    public void SetDisplayFlags(short value)
    {
        this.displayFlags.SetValue(value);
    }

    public short GetImageFlags()
    {
        return this.imageFlags.GetValue52();
    }

    public void SetImageFlags(short value)
    {
        this.imageFlags.SetValue(value);
    }

    public short GetClipFlags()
    {
        return this.clipFlags.GetValue52();
    }

    public void SetClipFlags(short value)
    {
        this.clipFlags.SetValue(value);
    }

    #endregion
}
