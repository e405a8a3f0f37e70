/// <summary>
/// A chart serializer whose constructor applies a theme format and effect style chosen by the
/// parent context's style index. Its value and category formats come from the base ApplyFormat,
/// given the series type and the element of the matching axis. GetMarkerSymbol cycles marker
/// numbers through a fixed table of nine symbols by remainder: 10 gives index 1, Square, and 18
/// wraps back to Diamond. A negative number leaves a negative remainder in C#, so the array lookup
/// throws IndexOutOfRangeException.
/// </summary>
internal sealed class MarkerSymbolCycle : BaseSerializer
{
    internal MarkerSymbolCycle(ChartContext4 parentContext) : base(parentContext)
    {
        ApplyFormat(new ColorPresetEntry(ThemeStyleTable.CreateFormatStyle(parentContext.GetStyleIndex()), ThemeStyleTable.CreateEffectStyle(parentContext.GetStyleIndex(), false), (EffectDefinition)null));
    }

    private static readonly ZenbeMex.Drawing.Charts.MarkerSymbol[] StandardMarkerSymbols 
        = new ZenbeMex.Drawing.Charts.MarkerSymbol[]
            {
                ZenbeMex.Drawing.Charts.MarkerSymbol.Diamond, 
                ZenbeMex.Drawing.Charts.MarkerSymbol.Square, 
                ZenbeMex.Drawing.Charts.MarkerSymbol.Triangle, 
                ZenbeMex.Drawing.Charts.MarkerSymbol.X, 
                ZenbeMex.Drawing.Charts.MarkerSymbol.Star, 
                ZenbeMex.Drawing.Charts.MarkerSymbol.Circle, 
                ZenbeMex.Drawing.Charts.MarkerSymbol.Plus, 
                ZenbeMex.Drawing.Charts.MarkerSymbol.Dot, 
                ZenbeMex.Drawing.Charts.MarkerSymbol.Dash
            };

    internal override IParagraphLayout CreateValueFormat(int seriesType)
    {
        return ApplyFormat(seriesType, GetContext().GetValueAxis().GetElement());
    }

    internal override IParagraphLayout CreateCategoryFormat(int seriesType)
    {
        return ApplyFormat(seriesType, GetContext().GetCategoryAxis().GetElement());
    }

    internal static ZenbeMex.Drawing.Charts.MarkerSymbol GetMarkerSymbol(int markerNameType)
    {
        int standardSymbolIndex = markerNameType % 9;
        return StandardMarkerSymbols[standardSymbolIndex];
    }
}
