/// <summary>
/// Resolves a fallback style for connectors: when the incoming style holds TextSymbol052, it reads
/// the end point's property named like this format and uses it, unless that property is missing or
/// holds the TextSymbol051 default.
/// </summary>
internal sealed class DefaultStyleResolver : NamedFormat {
    internal DefaultStyleResolver()
        : base(StringTable.GetString(1247614536), true, Value2.TextSymbol051, ArrayBuilder.Create(new Value2[] { Value2.TextSymbol044, Value2.TextSymbol045, Value2.TextSymbol046, Value2.TextSymbol047 }))
    {
    }

    protected override MergeResult ResolveFallbackStyle(MergeResult style, ConnectorGeometry geometry)
    {
        MergeResult result = style;
        if (style.Contains(Value2.TextSymbol052))
        {
            PropertyValue value = geometry.GetEndPoint()[StringTable.GetString(1247614536)];
            // In that case the result comes from the end point's line width through GetWidthOrMin;
            // a style without TextSymbol052 is returned unchanged.
            if (value == null || value.GetValue().Contains(Value2.TextSymbol051))
            {
                result = BorderHelper2.GetWidthOrMin(BorderHelper2.GetLineWidth(geometry.GetEndPoint()));
            }
            else
            {
                result = value.GetValue();
            }
        }

        return result;
    }
}
