using System.Collections.Generic;
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements;

/// <summary>
/// контейнер для элементов конфигурации
/// </summary>
public class InputGroup : ParentConfig
{
    /// <summary>
    /// имя контейнера
    /// </summary>
    [JsonProperty("name")]
    public override string Name { get; set; }

    /// <summary>
    /// тип элемента
    /// </summary>
    [JsonProperty("element_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public override ConfigType Type { get; set; } = ConfigType.InputGroup;

    /// <summary>
    /// дочерние элементы
    /// </summary>
    [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public override List<BaseConfig> Children { get; set; } = new();

    /// <summary>
    /// вид границы label
    /// </summary>
    [JsonProperty("label_border")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BorderType LabelBorder { get; set; }

    /// <summary>
    /// вид границы input 
    /// </summary>
    [JsonProperty("input_border")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BorderType InputBorder { get; set; }

    /// <summary>
    /// размер границы
    /// </summary>
    [JsonProperty("border_size")]
    public int BorderSize { get; set; }

    /// <summary>
    /// цвет границы
    /// </summary>
    [JsonProperty("border_color", NullValueHandling = NullValueHandling.Ignore,
        DefaultValueHandling = DefaultValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public Color BorderColor { get; set; }

    /// <summary>
    /// верхняя граница
    /// </summary>
    [JsonProperty("border_top_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public BorderStyle BorderTopStyle { get; set; }

    /// <summary>
    /// нижняя граница
    /// </summary>
    [JsonProperty("border_bottom_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public BorderStyle BorderBottomStyle { get; set; }

    /// <summary>
    /// левая граница
    /// </summary>
    [JsonProperty("border_left_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public BorderStyle BorderLeftStyle { get; set; }

    /// <summary>
    /// правая граница
    /// </summary>
    [JsonProperty("border_right_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public BorderStyle BorderRightStyle { get; set; }

    /// <summary>
    /// These defaults apply whenever the JSON omits the keys, since deserialization only overwrites
    /// properties it finds.
    /// </summary>
    public InputGroup()
    {
        // BorderColor is skipped on write when it equals the type default, so a value assigned
        // here is what a reader gets back for an omitted key.
        BorderColor = Color.Black;
        // A border size of 3 is used unless the JSON gives another, even when both border types
        // stay None.
        BorderSize = 3;
        LabelBorder = BorderType.None;
        InputBorder = BorderType.None;
    }

    /// <summary>
    /// Intentionally empty: all of this group's fallbacks are fixed in the constructor and need
    /// nothing from the setter.
    /// </summary>
    internal override void SetDefaultValues(DefaultSetter setter)
    {
    }
}
