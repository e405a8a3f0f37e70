/*
 * Provider that returns a new CadPlaceholderObject on every call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class DefaultObjectFactory4 : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadPlaceholderObject();
    }
}
