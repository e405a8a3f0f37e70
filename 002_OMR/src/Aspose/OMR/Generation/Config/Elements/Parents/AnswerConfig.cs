using System.Collections.Generic;
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements.Parents;

/// <summary>
/// Конфигурация ответов к заданию
/// </summary>
public class AnswerConfig : ParentConfig
{
    /// <summary>
    /// Название
    /// </summary>
    [JsonProperty("name")]
    public override string Name { get; set; }

    /// <summary>
    /// Дочерние элементы
    /// </summary>
    [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public override List<BaseConfig> Children { get; set; } = new();

    /// <summary>
    /// Вид кружочка
    /// </summary>
    [JsonProperty("bubble_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BubbleType BubbleType { get; set; }

    /// <summary>
    /// Положение кружочка
    /// </summary>
    [JsonProperty("bubble_position")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BubblePositionType BubblePosition { get; set; }

    /// <summary>
    /// Смещение по оси Х
    /// </summary>
    [JsonProperty("bubble_offset_x")]
    public int BubbleOffsetX { get; set; }

    /// <summary>
    /// Смещение по оси Y
    /// </summary>
    [JsonProperty("bubble_offset_y")]
    public int BubbleOffsetY { get; set; }

    /// <summary>
    /// Селектируемость
    /// </summary>
    [JsonProperty("selectable")]
    public bool Selectable { get; set; } = true;

    /// <summary>
    /// Тип элемента.Ответ
    /// </summary>
    [JsonProperty("element_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public override ConfigType Type { get; set; } = ConfigType.Answer;

    /// <summary>
    /// int.MinValue marks an offset the JSON did not supply, so an explicit 0 or a negative offset
    /// can still be told apart from "unset".
    /// </summary>
    public AnswerConfig()
    {
        BubbleOffsetX = int.MinValue;
        BubbleOffsetY = int.MinValue;
    }

    /// <summary>
    /// Offsets are left at their marker values here; only the bubble position gets a fallback.
    /// </summary>
    internal override void SetDefaultValues(DefaultSetter setter)
    {
        // NONE is treated as "not given", so a configuration that omits bubble_position places
        // bubbles on the left.
        if (BubblePosition is BubblePositionType.NONE)
        {
            BubblePosition = BubblePositionType.Left;
        }
    }
}
