/*
 * Supplies a new RapidRtRenderSettings instance each time a base object is requested.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class BaseObjectFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject() => new RapidRtRenderSettings();
}
