/*
 * Supplies a new CadSectionSettings as the base object for callers.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Section;
using ZenviNor.FileFormats.Cad.DwgConsts;

internal sealed class SectionSettingsFactory : IBaseObjectProvider
{
    public CadBaseObject GetBaseObject()
    {
        return new CadSectionSettings();
    }
}
