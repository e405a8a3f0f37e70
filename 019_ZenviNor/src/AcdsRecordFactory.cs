/*
 * Supplies a fresh CadAcdsRecord as the CadBaseAcds on every GetAcds call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class AcdsRecordFactory : IAcdsProvider
{
    public CadBaseAcds GetAcds()
    {
        return new CadAcdsRecord();
    }
}
