/*
 * Supplies a new RenderEnvironment as the base object on every call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadRecordFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new RenderEnvironment();
    }
}
