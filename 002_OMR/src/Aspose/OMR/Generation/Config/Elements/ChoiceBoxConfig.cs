/*
 * Describes a choice-box question that owns a list of child configs, along with question text,
 * numbering and font settings. After JSON is read, SetDefaultValues sends the font family, size,
 * style, alignment and multiselect flag through the DefaultSetter, making the same font and
 * alignment calls as ChoiceBoxAnswerConfig.
 */
using System.Collections.Generic;
using System.Drawing;
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements;

public class ChoiceBoxConfig : ParentConfig
{
    /// <summary>
    /// Question numbering is on unless the JSON sets display_number to false.
    /// </summary>
    public ChoiceBoxConfig()
    {
        DisplayQuestionNumber = true;
    }
    
    [JsonProperty("name")]
    public override string Name { get; set; }

    [JsonProperty("font_family")]
    public string FontFamily { get; set; }

    [JsonProperty("font_style", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(FontStyleConverter))]
    public FontStyle FontStyle { get; set; }

    [JsonProperty("font_size")]
    public int FontSize { get; set; }
    
    [JsonConverter(typeof(StringEnumConverter))]
    [JsonProperty("align", NullValueHandling = NullValueHandling.Ignore)]
    public AlignmentEnum TextAlignment { get; set; }

    [JsonProperty("question_text")]
    public string? QuestionText { get; set; }
    [JsonProperty("color", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public Color Color { get; set; }

    [JsonConverter(typeof(StringEnumConverter))]
    [JsonProperty("element_type")]
    public override ConfigType Type { get; set; } = ConfigType.ChoiceBox;

    [JsonProperty("display_number")]
    public bool DisplayQuestionNumber { get; set; }

    [JsonProperty("multiselect", DefaultValueHandling = DefaultValueHandling.Include)]
    public bool? Multiselect { get; set; }

    /// <summary>
    /// Starts as an empty list, so a config built in code or read without a children key has no
    /// null list; Include keeps the key written even under serializer settings that skip defaults.
    /// </summary>
    [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Include)]
    public override List<BaseConfig> Children { get; set; } = new List<BaseConfig>();

    internal override void SetDefaultValues(DefaultSetter r)
    {
        FontFamily = r.FontFamilyOrDefault(FontFamily);
        FontSize = r.FontSizeOrDefault(FontSize, false);
        FontStyle = r.FontStyleOrDefault(FontStyle);
        TextAlignment = r.AlignmentOrDefault(TextAlignment, AlignmentEnum.undefined);
        Multiselect = r.MultiselectOrDefault(Multiselect);
    }
}
