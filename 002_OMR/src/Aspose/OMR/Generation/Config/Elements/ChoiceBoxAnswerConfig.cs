/*
 * Describes one answer option in a choice box, with its bubble value, row index and text style;
 * SetDefaultValues replaces the font family, size, style and alignment with values returned by the
 * DefaultSetter.
 */
using System.Drawing;
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements;

public class ChoiceBoxAnswerConfig : BaseConfig
{
    [JsonProperty("name")]
    public override string Name { get; set; }

    [JsonProperty("bubble_value")]
    public string? BubbleValue { get; set; }

    [JsonProperty("row_index")]
    public int RowIndex { get; set; }

    [JsonProperty("font_family")]
    public string? FontFamily { get; set; }

    /// <summary>
    /// NullValueHandling.Ignore makes Newtonsoft skip a JSON null for this key on reading, leaving
    /// the property unchanged rather than converting null.
    /// </summary>
    [JsonProperty("font_style", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(FontStyleConverter))]
    public FontStyle FontStyle { get; set; }

    [JsonProperty("font_size")]
    public int FontSize { get; set; }
    /// <summary>
    /// DefaultValueHandling.Ignore leaves the key out of serialized output when the color equals
    /// the enum's default value.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    [JsonProperty("color", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    public Color Color { get; set; }

    [JsonProperty("align", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public AlignmentEnum TextAlignment { get; set; }

    [JsonProperty("element_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public override ConfigType Type { get; set; } = ConfigType.ChoiceBoxAnswer;

    internal override void SetDefaultValues(DefaultSetter r)
    {
        FontFamily = r.FontFamilyOrDefault(FontFamily);
        FontSize = r.FontSizeOrDefault(FontSize, false);
        FontStyle = r.FontStyleOrDefault(FontStyle);
        TextAlignment = r.AlignmentOrDefault(TextAlignment, AlignmentEnum.undefined);
    }
}
