/*
 * Sets up a persistent subentity manager object: the constructor tags it with its object type name
 * and creates its boolean entry for attribute code 290, which the getter and setter then expose
 * and replace.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

using DxfConsts = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// Represents an AcDbAssocPersSubentManager object.
/// </summary>
[Label]
internal sealed class CadAssocPersSubentManager : PersistentSubentityManager
{
    public CadAssocPersSubentManager()
    {
        SetObjectType(DxfConsts.CadObjectTypeName.ACDBASSOCPERSSUBENTMANAGER);
        // The factory result is cast to CadBoolEntry, so any other entry type for code 290 would
        // throw here.
        subentManager = (CadBoolEntry)CadAttributeFactory.CreateByCodeNumber(CadEntityAttribute.Cad290, this, StringTable.GetString(1522673495));
    }

    public CadBoolEntry GetSubentManager()
    {
        return subentManager;
    }

    public void SetSubentManager(CadBoolEntry value)
    {
        subentManager = value;
    }
}
