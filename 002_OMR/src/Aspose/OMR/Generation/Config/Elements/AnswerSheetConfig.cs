/*
 * Describes an answer-sheet element for JSON form configs: Newtonsoft fills the public members
 * from snake_case keys, and SetDefaultValues then lets a DefaultSetter replace the bubble size and
 * multiselect flag.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements;

public class AnswerSheetConfig : BaseConfig
{
    /// <summary>
    /// Newtonsoft runs this constructor before reading JSON, so any key absent from the input keeps
    /// these values, such as four columns, four answers and StartId -1.
    /// </summary>
    public AnswerSheetConfig()
    {
        ElementsCount = 0;
        ColumnsCount = 4;
        AnswersCount = 4;
        StartId = -1;
        VerticalMargin = 0;
        Name = string.Empty;
        Column = 0;
    }
    
    [JsonProperty("name")]
    public override string Name { get; set; }

    [JsonProperty("column")]
    public int Column { get; set; }

    [JsonProperty("elements_count")]
    public int ElementsCount { get; set; }

    [JsonProperty("columns_count")]
    public int ColumnsCount { get; set; }

    [JsonProperty("answers_count")]
    public int AnswersCount { get; set; }

    [JsonProperty("start_id")]
    public int StartId { get; set; }

    [JsonProperty("vertical_margin")]
    public int VerticalMargin { get; set; }
    [JsonProperty("bubble_size")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BubbleSize BubbleSize;
    
    [JsonProperty("bubble_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BubbleType BubbleType { get; set; }

    [JsonProperty("answers_list")]
    public string[] AnswersValues { get; set; }

    /// <summary>
    /// Nullable so that an absent key stays null and can be told apart from an explicit false when
    /// defaults are applied.
    /// </summary>
    [JsonProperty("multiselect", DefaultValueHandling = DefaultValueHandling.Include)]
    public bool? Multiselect { get; set; }
    
    [JsonProperty("element_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public override ConfigType Type { get; set; } = ConfigType.AnswerSheet;

    /// <summary>
    /// Each member is passed to the setter and overwritten with whatever it returns.
    /// </summary>
    internal override void SetDefaultValues(DefaultSetter r)
    {
        BubbleSize = r.BubbleSizeOrDefault(BubbleSize);
        Multiselect = r.MultiselectOrDefault(Multiselect);
    }
}
