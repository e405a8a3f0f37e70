using System.Collections.Generic;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.OverflowActions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements.Parents;

/// <summary>
/// конфигурация блока ответа
/// </summary>
public class BlockConfig : ParentConfig
{
    /// <summary>
    /// Имя блока
    /// </summary>
    [JsonProperty("name")]
    public override string Name { get; set; }

    /// <summary>
    /// Дочерние элементы
    /// </summary>
    [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public override List<BaseConfig> Children { get; set; } = new();

    /// <summary>
    /// Колонка, в которой находится элемент
    /// </summary>
    [JsonProperty("column")]
    public int Column { get; set; }

    /// <summary>
    /// Граница блока
    /// </summary>
    [JsonProperty("border")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BorderType BorderType { get; set; }

    /// <summary>
    /// Размер границы
    /// </summary>
    [JsonProperty("border_size")]
    public int BorderSize { get; set; }

    /// <summary>
    /// Стиль верхней границы
    /// </summary>
    [JsonProperty("border_top_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public BorderStyle BorderTopStyle { get; set; }

    /// <summary>
    /// Стиль нижней границы
    /// </summary>
    [JsonProperty("border_bottom_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public BorderStyle BorderBottomStyle { get; set; }

    /// <summary>
    /// Стиль левой границы
    /// </summary>
    [JsonProperty("border_left_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public BorderStyle BorderLeftStyle { get; set; }

    /// <summary>
    /// Стиль правой границы
    /// </summary>
    [JsonProperty("border_right_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public BorderStyle BorderRightStyle { get; set; }

    /// <summary>
    /// цвет границы
    /// </summary>
    [JsonProperty("border_color", NullValueHandling = NullValueHandling.Ignore,
        DefaultValueHandling = DefaultValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public Color BorderColor { get; set; }
    
    /// <summary>
    /// цвет фона
    /// </summary>
    [JsonProperty("background_color", NullValueHandling = NullValueHandling.Ignore,
        DefaultValueHandling = DefaultValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public Color BackgroundColor { get; set; }

    /// <summary>
    /// Требование обрезать по границам блока
    /// </summary>
    [JsonProperty("is_clipped")]
    public bool IsClipped { get; set; }

    /// <summary>
    /// Тип элемнета.Блок
    /// </summary>
    [JsonProperty("element_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public override ConfigType Type { get; set; } = ConfigType.Block;

    /// <summary>
    /// Высота блока
    /// </summary>
    [JsonProperty("height")]
    public int Height { get; set; }

    /// <summary>
    /// Действие, выполняющееся при переполнении блока
    /// </summary>
    [JsonProperty("overflow", DefaultValueHandling = DefaultValueHandling.Ignore)]
    [JsonConverter(typeof(OverflowActionJsonConverter))]
    public OverflowAction Overflow { get; set; }

    /// <summary>
    /// Отступ сверху
    /// </summary>
    [JsonProperty("vertical_padding")]
    public int VerticalPadding { get; set; }

    /// <summary>
    /// Отступ слева
    /// </summary>
    [JsonProperty("horizontal_padding")]
    public int HorizontalPadding { get; set; }

    /// <summary>
    /// Marker values set here survive deserialization for any key the JSON omits and are resolved
    /// later during layout rather than in SetDefaultValues.
    /// </summary>
    public BlockConfig()
    {
        BorderColor = Color.Black;
        BorderSize = 3;
        BorderType = BorderType.None;
        // Columns start at 1, so a block with no column key lands in the first column.
        Column = 1;
        // -1 means no fixed height was given, which keeps a supplied height of 0 distinguishable
        // from an absent one.
        Height = -1;
        // int.MinValue marks padding as unset so that explicit 0 or negative padding still counts
        // as a real value.
        VerticalPadding = int.MinValue;
        HorizontalPadding = int.MinValue;
    }

    /// <summary>
    /// Intentionally empty: every fallback for a block comes from the constructor.
    /// </summary>
    internal override void SetDefaultValues(DefaultSetter setter)
    {
    }
}
