internal sealed partial class FillPenStyle : global::EntityTemplate
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override string GetFormatName()
    {
        return global::ResourceStrings2.GetString(-923456284);
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override global::CommandKind2 GetPrimaryKey()
    {
        return global::CommandKind2.Fill;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override global::LineCap2 GetSecondaryKey()
    {
        return global::LineCap2.Flat;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override global::FamilyKind GetTertiaryKey()
    {
        return global::FamilyKind.Fill;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override bool HasParser()
    {
        return true;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override global::PlotParserBase CreateParser()
    {
        return new global::PltStreamParser();
    }
    /// <summary>
    /// Only PltPlotSettings are acted on; any other properties object, or null, leaves result null
    /// and changes nothing.
    /// </summary>
    internal override void ParseObject(ref global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject result)
    {
        result = null;
        global::PltPlotSettings settings = properties as global::PltPlotSettings;
        if (settings == null)
        {
            return;
        }
        // The scale, truncated toward zero, selects the mode, and NaN keeps the default of -1; for
        // example a scale of 1.7 gives kind 1.
        int kind = -1;
        if (!double.IsNaN(GetScale()))
        {
            kind = (int)GetScale();
        }
        // Only kind 1 copies the settings' stored pattern into the line properties; every other
        // value does nothing, and result stays null in every case.
        if (kind == 1)
        {
            properties.GetLineProperties().SetPattern(settings.GetPattern());
        }
    }
    /// <summary>
    /// Builds a new FillPenStyle from the given scale and flag, so parsed values are never shared
    /// between instances.
    /// </summary>
    protected override global::EntityTemplate CreateInstance(double scale, bool flag)
    {
        return new global::FillPenStyle(scale, flag);
    }
}
