/*
 * Returns a new AcmDataEntryBlockObject for each base object request.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
internal sealed class CadObjectFactory6 : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new AcmDataEntryBlockObject();
    }
}
