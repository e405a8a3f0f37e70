/*
 * CAD object of type UNDERLAYDEFINITION with two string attributes, codes 1 and 2, both created
 * through CadAttributeFactory with the same StringTable default.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal partial class UnderlayDefinition : CadEntity8
{
    public UnderlayDefinition()
    {
        SetObjectType(CadObjectTypeName.UNDERLAYDEFINITION);
        primaryHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad001, this, StringTable.GetString(1522673603));
        secondaryHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad002, this, StringTable.GetString(1522673603));
    }

    public CadStringEntry GetPrimaryHandle()
    {
        return primaryHandle;
    }

    /// <summary>
    /// Setting replaces the entry object itself rather than its value.
    /// </summary>
    public void SetPrimaryHandle(CadStringEntry value)
    {
        primaryHandle = value;
    }

    public CadStringEntry GetSecondaryHandle()
    {
        return secondaryHandle;
    }

    public void SetSecondaryHandle(CadStringEntry value)
    {
        secondaryHandle = value;
    }
}
