/*
 * Defines a CAD object whose constructor tags it with the ACMDATAENTRYBLOCK type name.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class AcmDataEntryBlockObject : CadBaseObject
{
    public AcmDataEntryBlockObject()
    {
        SetTypeName(CadObjectTypeName.ACMDATAENTRYBLOCK);
    }
}
