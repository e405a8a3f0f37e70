/*
 * Describes a composite bubble grid, with layout, header border, orientation, value labels and
 * extra rows read from JSON. The constructor seeds defaults that missing keys leave in place.
 * SetDefaultValues then resolves bubble size and alignment through the DefaultSetter and fills
 * Values and ExtraRow only when the JSON left them null.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements;

public class CompositeGridConfig : BaseConfig
{
    /// <summary>
    /// Defaults include an underlined header with border size 3 in black, horizontal orientation,
    /// five columns and -1 for both x and y.
    /// </summary>
    public CompositeGridConfig()
    {
        Name = string.Empty;
        HeaderType = GridHeaderTypeEnum.Underline;
        HeaderBorderSize = 3;
        HeaderBorderColor = Color.Black;
        GridOrientation = Orientation.Horizontal;
        ColumnsCount = 5;
        VerticalMargin = 0;
        XPosition = YPosition = -1;
        Column = 0;
        DisplayHint = true;
    }
    
    [JsonProperty("name")]
    public override string Name { get; set; }

    [JsonProperty("display_hint")]
    public bool DisplayHint { get; set; }

    [JsonProperty("column")]
    public int Column { get; set; }

    [JsonProperty("columns_count")]
    public int ColumnsCount { get; set; }

    [JsonProperty("align")]
    [JsonConverter(typeof(StringEnumConverter))]
    public AlignmentEnum GridAlignment { get; set; }

    [JsonProperty("header_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public GridHeaderTypeEnum HeaderType { get; set; }

    [JsonProperty("header_border_size")]
    public int HeaderBorderSize { get; set; }

    [JsonProperty("header_border_color", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public Color HeaderBorderColor { get; set; }

    [JsonProperty("orientation")]
    [JsonConverter(typeof(StringEnumConverter))]
    public Orientation GridOrientation { get; set; }

    /// <summary>
    /// VerticalMargin and BubbleSize are public fields; Newtonsoft maps them by their JsonProperty
    /// keys just as it does properties.
    /// </summary>
    [JsonProperty("vertical_margin")]
    public int VerticalMargin;
    [JsonProperty("bubble_size")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BubbleSize BubbleSize;
    
    [JsonProperty("bubble_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BubbleType BubbleType { get; set; }

    [JsonProperty("x")]
    public int XPosition { get; set; }

    [JsonProperty("y")]
    public int YPosition { get; set; }

    [JsonProperty("values")]
    public List<string> Values { get; set; }

    [JsonProperty("extra_row")]
    public string[][] ExtraRow { get; set; }

    [JsonProperty("rotate")]
    public int RotationAngle { get; set; }

    [JsonProperty("element_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public override ConfigType Type { get; set; } = ConfigType.CompositeGrid;

    internal override void SetDefaultValues(DefaultSetter r)
    {
        BubbleSize = r.BubbleSizeOrDefault(BubbleSize);
        GridAlignment = r.AlignmentOrDefault(GridAlignment, AlignmentEnum.undefined);
        // An absent extra_row becomes a zero-length array rather than null.
        if (ExtraRow == null)
            ExtraRow = new string[0][];
        // Range(0, 10) yields 0 through 9, so a grid without values gets ten labels, each
        // formatted by the writing system's FormatNumber; a supplied list is kept unchanged.
        if (Values == null)
            Values = Enumerable.Range(0, 10).Select(x => r.GetWritingSystem().FormatNumber(x, false)).ToList();
    }
}
