/*
 * Holds one short version value for a CAD object: the constructor sets the object type and builds
 * the backing attribute, and GetVersion and SetVersion read and write that attribute.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadDynamicBlockPurgeEntity : CadEntity8
{
    public CadDynamicBlockPurgeEntity() : base()
    {
        SetObjectType(CadConsts.CadObjectTypeName.ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION);
        versionAttribute = (CadShortEntry)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad070, (CadDocumentBase)this, StringTable.GetString(1522676716));
    }

    public short GetVersion()
    {
        return versionAttribute.GetValue52();
    }

    public void SetVersion(short version)
    {
        versionAttribute.SetValue(version);
    }
}
