using System.Collections.Generic;
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements.Parents;

/// <summary>
/// группа блоков, например блоки с 1-5 заданиями
/// </summary>
public class ContainerConfig : ParentConfig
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
    /// Кол-во колонок блоков
    /// </summary>
    [JsonProperty("columns_count")]
    public int ColumnsCount { get; set; }

    /// <summary>
    /// массив пропорций колонок
    /// </summary>
    [JsonProperty("columns_proportions")]
    public List<int> Proportions { get; set; }

    /// <summary>
    /// Тип контейнера
    /// </summary>
    [JsonProperty("container_type", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public ContainerTypeEnum ContainerType { get; set; }

    /// <summary>
    /// смещение следующего блока
    /// </summary>
    [JsonProperty("block_right_margin")]
    public int BlockRightMargin { get; set; }

    /// <summary>
    /// Смещение нового ряда с дочерними элементами
    /// </summary>
    [JsonProperty("block_bottom_margin")]
    public int BlockBottomMargin { get; set; }

    /// <summary>
    /// Смещение дочерних элементов от верхней границы блока
    /// </summary>
    [JsonProperty("block_top_padding")]
    public int BlockTopPadding { get; set; }

    /// <summary>
    /// Включить синхронизацию высоты дочерних элементов
    /// </summary>
    [JsonProperty("sync_children_height")]
    public bool SyncBlockHeight { get; set; }

    /// <summary>
    /// Тип элемента. Является контейнером
    /// </summary>
    [JsonProperty("element_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public override ConfigType Type { get; set; } = ConfigType.Container;

    /// <summary>
    /// -1 marks each margin and padding as unset; the setter replaces these in SetDefaultValues.
    /// </summary>
    public ContainerConfig()
    {
        ContainerType = ContainerTypeEnum.Normal;
        BlockRightMargin = -1;
        BlockBottomMargin = -1;
        BlockTopPadding = -1;
    }

    internal override void SetDefaultValues(DefaultSetter setter)
    {
        // A zero column count falls back to 1 only when no proportions are given; with proportions
        // present it stays 0, presumably for the list to determine the columns.
        if (ColumnsCount == 0)
        {
            if (Proportions == null || Proportions.Count == 0)
            {
                ColumnsCount = 1;
            }
        }

        // Any negative value, including the -1 marker, is replaced, so omitted margins become 40
        // to the right, 20 below and 20 top padding, while an explicit 0 is kept.
        BlockRightMargin = setter.PickNonNegative(BlockRightMargin, 40);
        BlockBottomMargin = setter.PickNonNegative(BlockBottomMargin, 20);
        BlockTopPadding = setter.PickNonNegative(BlockTopPadding, 20);
    }
}
