internal sealed partial class PltLabelStyle : EntityTemplate
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetFormatName()
    {
        // The format name is read from the resource string table.
        return ResourceStrings2.GetString(-923456900);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override CommandKind2 GetPrimaryKey()
    {
        return CommandKind2.Label;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override LineCap2 GetSecondaryKey()
    {
        return LineCap2.Square;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override FamilyKind GetTertiaryKey()
    {
        return FamilyKind.Text;
    }

    /// <summary>
    /// Never produces a plot object. Its only effect is to give a default style index to
    /// PltPlotSettings that do not yet have one.
    /// </summary>
    internal override void ParseObject(
      ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties properties,
      out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        // A null properties reference is rejected before the out value is set.
        if (properties == null)
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923456948));
        plotObject = null;
        // Properties that are not PltPlotSettings are left alone.
        if (!(properties is PltPlotSettings settings))
            return;
        // An index other than -1 means a style was already chosen, so that index is kept.
        if (settings.GetStyleIndex() != -1)
            return;
        // Uses the template's scale truncated to an int, or 0 when the scale is NaN; a scale of
        // 2.7 sets index 2.
        int styleIndex = 0;
        if (!double.IsNaN(GetScale()))
            styleIndex = (int)GetScale();
        settings.SetStyleIndex(styleIndex);
    }

    /// <summary>
    /// Clone hook that builds a new label style with the given scale and flag.
    /// </summary>
    protected override EntityTemplate CreateInstance(double scale, bool flag)
    {
        return new PltLabelStyle(scale, flag);
    }
}
