/*
 * Provider whose GetAcds returns a new CadAcdsSchema on every call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadAcdsSchemaFactory : IAcdsProvider
{
    public CadBaseAcds GetAcds()
    {
        return new CadAcdsSchema();
    }
}
