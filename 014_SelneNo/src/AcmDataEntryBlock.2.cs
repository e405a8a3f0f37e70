/*
 * Entity type that only sets its CAD object type name on construction.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class AcmDataEntryBlock : CadEntity8
{
    public AcmDataEntryBlock()
    {
        SetObjectType(CadConsts.CadObjectTypeName.ACMDATAENTRYBLOCK);
    }
}
