using System.Collections.Generic;
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Orientation = Aspose.OMR.Generation.Orientation;

namespace Aspose.OMR.Generation.Config.Elements.Parents;

/// <summary>
/// конфигурация группы ответов
/// </summary>
public class CheckBoxConfig : ParentConfig
{
    /// <summary>
    /// скрыть имя
    /// </summary>
    [JsonProperty("hide_name")] 
    public bool HideName { get; set; }

    /// <summary>
    /// имя чекбокса
    /// </summary>
    [JsonProperty("name")]
    public override string Name { get; set; }

    /// <summary>
    /// ориентация кружочков
    /// </summary>
    [JsonProperty("orientation")]
    [JsonConverter(typeof(StringEnumConverter))]
    public Orientation Orientation { get; set; }

    /// <summary>
    /// размер кружковков
    /// </summary>
    [JsonProperty("bubble_size")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BubbleSize BubbleSize { get; set; }

    /// <summary>
    /// тип кружков
    /// </summary>
    [JsonProperty("bubble_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BubbleType BubbleType { get; set; }

    /// <summary>
    /// порг спркктвленности кружков.
    /// </summary>
    [JsonProperty("threshold")]
    public int Threshold { get; set; } = 3;

    /// <summary>
    /// тип элемента
    /// </summary>
    [JsonProperty("element_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public override ConfigType Type { get; set; } = ConfigType.CheckBox;

    /// <summary>
    /// дочерние элементы
    /// </summary>
    [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public override List<BaseConfig> Children { get; set; } = new();

    /// <summary>
    /// шрифт
    /// </summary>
    [JsonProperty("font_family", NullValueHandling = NullValueHandling.Ignore)]
    public string FontFamily { get; set; }

    /// <summary>
    /// стиль шрифта: bold, italic, ...
    /// </summary>
    [JsonProperty("font_style", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(FontStyleConverter))]
    public FontStyle FontStyle { get; set; }

    /// <summary>
    /// размер шрифта в пикселях
    /// </summary>
    [JsonProperty("font_size", NullValueHandling = NullValueHandling.Ignore)]
    public int FontSize { get; set; }

    /// <summary>
    /// является ли поле мультиселектом
    /// </summary>
    [JsonProperty("multiselect", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public bool? Multiselect { get; set; }

    /// <summary>
    /// Square is the bubble shape for checkbox groups whose JSON has no bubble_type.
    /// </summary>
    public CheckBoxConfig()
    {
        BubbleType = BubbleType.Square;
    }

    /// <summary>
    /// Fills bubble size, font and multiselect from the shared setter, then rejects layouts that
    /// cannot be produced.
    /// </summary>
    internal override void SetDefaultValues(DefaultSetter setter)
    {
        BubbleSize = setter.BubbleSizeOrDefault(BubbleSize);
        FontFamily = setter.FontFamilyOrDefault(FontFamily);
        // The false argument is passed to the setter alongside the font size; its meaning is
        // defined by FontSizeOrDefault.
        FontSize = setter.FontSizeOrDefault(FontSize, false);
        FontStyle = setter.FontStyleOrDefault(FontStyle);
        // Multiselect is nullable so that "not given" stays distinct from an explicit false until
        // the setter chooses a value.
        Multiselect = setter.MultiselectOrDefault(Multiselect);

        // The check runs after the defaults are applied, so any exception here leaves the font and
        // bubble fields already filled.
        if (Orientation == Orientation.Vertical)
        {
            // Vertical orientation always throws, so a configuration that requests it fails while
            // defaults are being set, before layout.
            throw new System.NotImplementedException("[EX] Vertical orientation not supported");
        }
    }

}
