internal sealed partial class PltStyleOption : EntityTemplate
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetFormatName()
    {
        return ResourceStrings2.GetString(-923455802);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override CommandKind2 GetPrimaryKey()
    {
        // Fixed primary key value 3.
        return (CommandKind2)3;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override LineCap2 GetSecondaryKey()
    {
        return (LineCap2)5;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override FamilyKind GetTertiaryKey()
    {
        return (FamilyKind)14;
    }

    internal override void ParseObject(
        ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,
        out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        if (properties == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923455788));
        }

        plotObject = null;
        // Only PltPlotSettings instances are affected; other property types return unchanged with
        // a null plot object.
        PltPlotSettings settings = properties as PltPlotSettings;

        if (settings == null)
        {
            return;
        }

        // Only a state of -1 is overwritten; any other state is left as it is.
        if (settings.GetState() != -1)
        {
            return;
        }

        int scale = 0;

        // A NaN scale counts as 0.
        if (!double.IsNaN(GetScale()))
        {
            scale = (int)GetScale();
        }

        // The state is set from whether the truncated scale is zero; for example, 0.7 truncates to
        // 0 and gives true, while 2 gives false.
        settings.SetState(scale == 0);
    }

    protected override EntityTemplate CreateInstance(double scale, bool flag)
    {
        // Factory override that builds a new option from a scale and a flag.
        return new PltStyleOption(scale, flag);
    }
}
