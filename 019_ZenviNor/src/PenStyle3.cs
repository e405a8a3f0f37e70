internal sealed partial class PenStyle3 : global::EntityTemplate
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override string GetFormatName()
    {
        return global::ResourceStrings2.GetString(-923455783);
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override global::CommandKind2 GetPrimaryKey()
    {
        return global::CommandKind2.Mode;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override global::LineCap2 GetSecondaryKey()
    {
        return global::LineCap2.Triangle;
    }
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override global::FamilyKind GetTertiaryKey()
    {
        return global::FamilyKind.Pen;
    }
    internal override void ParseObject(ref global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties, out global::ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject result)
    {
        // Unlike FillPenStyle, null properties throw here rather than being ignored.
        if (properties == null)
        {
            throw new global::System.ArgumentNullException(global::ResourceStrings2.GetString(-923455817));
        }
        result = null;
        global::PltPlotSettings settings = properties as global::PltPlotSettings;
        if (settings == null)
        {
            return;
        }
        // Runs only while the settings' kind is still -1, so once a kind has been set, later calls
        // leave the settings unchanged.
        if (settings.GetKind() != -1)
        {
            return;
        }
        // The scale, truncated toward zero, selects the kind and defaults to 0 when NaN; values
        // outside 0 to 3, such as -1 or 4.2, leave the settings untouched.
        int kind = 0;
        if (!double.IsNaN(GetScale()))
        {
            kind = (int)GetScale();
        }
        if (kind < 0 || kind > 3)
        {
            return;
        }
        settings.SetKind(kind);
        // Kinds 2 and 3 also enable the settings, while kinds 0 and 1 leave the enabled flag as it
        // was.
        if (kind == 2 || kind == 3)
        {
            settings.SetEnabled(true);
        }
        // Any accepted kind clears the stored pattern, which FillPenStyle's kind 1 would otherwise
        // copy into the line properties.
        settings.SetPattern(null);
    }
    protected override global::EntityTemplate CreateInstance(double scale, bool flag)
    {
        return new global::PenStyle3(scale, flag);
    }
}
