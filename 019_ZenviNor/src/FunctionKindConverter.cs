/*
 * Converts MetricsData section kinds to and from fixed lowercase names; Encode and TryParse cover
 * the same six values, so each name round-trips.
 */
using System;

/// <summary>
/// Maps section kinds to lowercase names. Parsing is case-insensitive and returns false
/// on unknown text.
/// </summary>
internal sealed class FunctionKindConverter : EnumConverterBase<MetricsData>
{
    /// <summary>
    /// Any other value, including an integer cast to the enum, throws ArgumentException instead of
    /// producing text.
    /// </summary>
    public override string Encode(MetricsData value)
    {
        return value switch
        {
            MetricsData.Header => "header",
            MetricsData.Layers => "layers",
            MetricsData.LineTypes => "linetypes",
            MetricsData.Blocks => "blocks",
            MetricsData.Entities => "entities",
            MetricsData.TheEnd => "theend",
            _ => throw new ArgumentException("Not supported value."),
        };
    }

    public override bool TryParse(string text, out MetricsData value)
    {
        // ToLower uses the current culture, and a null text throws NullReferenceException before
        // any match.
        switch (text.ToLower())
        {
            case "header":
                value = MetricsData.Header;
                break;
            case "layers":
                value = MetricsData.Layers;
                break;
            case "linetypes":
                value = MetricsData.LineTypes;
                break;
            case "blocks":
                value = MetricsData.Blocks;
                break;
            case "entities":
                value = MetricsData.Entities;
                break;
            case "theend":
                value = MetricsData.TheEnd;
                break;
            default:
                // On failure value is the enum default, which callers should not treat as a parsed
                // kind.
                value = default;
                return false;
        }
        return true;
    }
}
