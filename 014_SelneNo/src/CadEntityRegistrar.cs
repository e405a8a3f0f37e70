/*
 * Builds the entity for the ACAMGFILTERDAT object type and sets up its attribute mappings in the
 * constructor, so a new instance needs no further setup.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Represents CAD ACAD_MGFILTERDAT
/// </summary>
[Label]
internal sealed class CadEntityRegistrar : CadEntity8
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CadEntityRegistrar"/> class.
    /// </summary>
    public CadEntityRegistrar()
    {
        // The object type is set before the attributes are mapped. All seven mappings, for codes
        // 070, 001 through 005 and 290, pass the same StringTable entry.
        SetObjectType(CadConsts.CadObjectTypeName.ACAMGFILTERDAT);
        CadAttributeFactory.TryMap(CadEntityAttribute.Cad070, this, StringTable.GetString(1522676654));
        CadAttributeFactory.TryMap(CadEntityAttribute.Cad001, this, StringTable.GetString(1522676654));
        CadAttributeFactory.TryMap(CadEntityAttribute.Cad002, this, StringTable.GetString(1522676654));
        CadAttributeFactory.TryMap(CadEntityAttribute.Cad003, this, StringTable.GetString(1522676654));
        CadAttributeFactory.TryMap(CadEntityAttribute.Cad004, this, StringTable.GetString(1522676654));
        CadAttributeFactory.TryMap(CadEntityAttribute.Cad005, this, StringTable.GetString(1522676654));
        CadAttributeFactory.TryMap(CadEntityAttribute.Cad290, this, StringTable.GetString(1522676654));
    }
}
