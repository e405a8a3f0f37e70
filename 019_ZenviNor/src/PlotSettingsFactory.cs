/// <summary>
/// Creates plot settings objects for a stored CAD object type name, which the parameterless
/// constructor sets to NONE. When the stored value equals the enum's default zero value, a plain
/// CadPlotSettings is returned; any other value is passed to CadPlotSettings.fpyb.
/// </summary>
internal sealed class PlotSettingsFactory : IBaseObjectProvider
{
    private ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName objectType;

    public PlotSettingsFactory(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName objectType)
    {
        this.objectType = objectType;
    }

    public PlotSettingsFactory()
    {
        objectType = ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.NONE;
    }

    public ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject GetBaseObject()
    {
        if (objectType == default(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName))
        {
            return new ZenviNor.FileFormats.Cad.CadObjects.CadPlotSettings();
        }
        return ZenviNor.FileFormats.Cad.CadObjects.CadPlotSettings.fpyb(objectType);
    }
}
