/*
 * Describes the root of a custom answer sheet: layout counts, border appearance, row proportions,
 * a starting id and a list of nested element configs that it holds as a ParentConfig. The
 * constructor seeds border color, size and type and a StartId of int.MinValue, and JSON read
 * through Newtonsoft replaces only the keys it contains. SetDefaultValues does nothing here, so
 * these constructor values are the only defaults this class applies itself.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

using Color = System.Drawing.Color;

namespace Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;

public class CustomAnswerSheetConfig : ParentConfig
{
    private int _columnsCount;
    private int _amount;
    private string _name;
    private BorderType _borderType;
    private int _borderSize;
    private Color _borderColor;
    private BorderStyle _topStyle;
    private BorderStyle _bottomStyle;
    private BorderStyle _leftStyle;
    private BorderStyle _rightStyle;
    /// <summary>
    /// Created empty so Children is non-null for a newly built sheet; the JSON may still replace it
    /// with its own list or with null.
    /// </summary>
    private List<BaseConfig> _children = new();
    private ConfigType _type = ConfigType.CustomAnswerSheet;
    /// <summary>
    /// Proportions has no initializer and stays null unless row_proportions is given.
    /// </summary>
    private List<int> _proportions;
    private int _startId;

    public CustomAnswerSheetConfig()
    {
        BorderColor = Color.Black;
        BorderSize = 3;
        BorderType = BorderType.Square;
        // int.MinValue is kept whenever the input has no start_id key.
        StartId = int.MinValue;
    }

    [JsonProperty("columns_count")]
    public int ColumnsCount
    {
        get => _columnsCount;
        set => _columnsCount = value;
    }

    [JsonProperty("amount")]
    public int Amount
    {
        get => _amount;
        set => _amount = value;
    }

    [JsonProperty("name")]
    public override string Name
    {
        get => _name;
        set => _name = value;
    }

    [JsonProperty("border")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BorderType BorderType
    {
        get => _borderType;
        set => _borderType = value;
    }

    [JsonProperty("border_size")]
    public int BorderSize
    {
        get => _borderSize;
        set => _borderSize = value;
    }

    /// <summary>
    /// default(Color) is Color.Empty, not the Black set in the constructor, so under
    /// DefaultValueHandling.Ignore the border color is still written unless it was set to the empty
    /// color.
    /// </summary>
    [JsonProperty("border_color", NullValueHandling = NullValueHandling.Ignore,
        DefaultValueHandling = DefaultValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public Color BorderColor
    {
        get => _borderColor;
        set => _borderColor = value;
    }

    /// <summary>
    /// The four side styles have no initializer, so each holds the BorderStyle default and, under
    /// DefaultValueHandling.Ignore, is left out of the output while it does.
    /// </summary>
    [JsonProperty("border_top_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public BorderStyle BorderTopStyle
    {
        get => _topStyle;
        set => _topStyle = value;
    }

    [JsonProperty("border_bottom_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public BorderStyle BorderBottomStyle
    {
        get => _bottomStyle;
        set => _bottomStyle = value;
    }

    [JsonProperty("border_left_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public BorderStyle BorderLeftStyle
    {
        get => _leftStyle;
        set => _leftStyle = value;
    }

    [JsonProperty("border_right_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public BorderStyle BorderRightStyle
    {
        get => _rightStyle;
        set => _rightStyle = value;
    }

    [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public override List<BaseConfig> Children
    {
        get => _children;
        set => _children = value;
    }

    [JsonProperty("element_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public override ConfigType Type
    {
        get => _type;
        set => _type = value;
    }

    [JsonProperty("row_proportions")]
    public List<int> Proportions
    {
        get => _proportions;
        set => _proportions = value;
    }

    [JsonProperty("start_id")]
    public int StartId
    {
        get => _startId;
        set => _startId = value;
    }

    internal override void SetDefaultValues(DefaultSetter defaultSetter)
    {
    }
}
