/*
 * Holds the settings of a bubble array element, mapping each property through a backing field to a
 * snake_case JSON key with Newtonsoft attributes. Answer labels and recognition values are kept as
 * two separate string lists, read from answers_list and recognition_values. SetDefaultValues
 * completes font family, size, style and bubble size from a DefaultSetter once the object exists;
 * threshold, height, paddings and bubble type get no defaults there.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;

public class BubbleArrayConfig : BaseConfig
{
    private string _name;
    /// <summary>
    /// Neither list is created here, so both stay null unless the JSON supplies them.
    /// </summary>
    private List<string> _answersValues;
    private List<string> _recognitionValues;
    private string _fontFamily;
    private FontStyle _fontStyle;
    private int _fontSize;
    private BubbleSize _bubbleSize;
    private BubbleType _bubbleType;
    /// <summary>
    /// Threshold and height start at -1 and keep that value whenever the JSON has no threshold or
    /// height key, since Newtonsoft sets only the properties present in the input.
    /// </summary>
    private int _threshold = -1;
    private int _height = -1;
    /// <summary>
    /// The paddings have no initializer, so they are 0 when absent from the input.
    /// </summary>
    private int _horizontalPadding;
    private int _verticalPadding;
		/// <summary>
		/// Starts as ConfigType.BubbleArray; an element_type value in the input overwrites it.
		/// </summary>
		private Aspose.OMR.Generation.Config.Enums.ConfigType _type = ConfigType.BubbleArray;

		public BubbleArrayConfig()
    {
    }

		[JsonProperty("name")]
    public override string Name
    {
        get => _name;
        set => _name = value;
    }

    [JsonProperty("answers_list")]
    public List<string> AnswersValues
    {
        get => _answersValues;
        set => _answersValues = value;
    }

    [JsonProperty("recognition_values")]
    public List<string> RecognitionValues
    {
        get => _recognitionValues;
        set => _recognitionValues = value;
    }

    [JsonProperty("font_family", NullValueHandling = NullValueHandling.Ignore)]
    public string FontFamily
    {
        get => _fontFamily;
        set => _fontFamily = value;
    }

    [JsonProperty("font_style", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(FontStyleConverter))]
    public FontStyle FontStyle
    {
        get => _fontStyle;
        set => _fontStyle = value;
    }

    [JsonProperty("font_size", NullValueHandling = NullValueHandling.Ignore)]
    public int FontSize
    {
        get => _fontSize;
        set => _fontSize = value;
    }

    [JsonProperty("bubble_size")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BubbleSize BubbleSize
    {
        get => _bubbleSize;
        set => _bubbleSize = value;
    }

    [JsonProperty("bubble_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public BubbleType BubbleType
    {
        get => _bubbleType;
        set => _bubbleType = value;
    }

    [JsonProperty("threshold")]
    public int Threshold
    {
        get => _threshold;
        set => _threshold = value;
    }

    [JsonProperty("height")]
    public int Height
    {
        get => _height;
        set => _height = value;
    }

    [JsonProperty("vertical_padding")]
    public int VerticalPadding
    {
        get => _verticalPadding;
        set => _verticalPadding = value;
    }

    [JsonProperty("horizontal_padding")]
    public int HorizontalPadding
    {
        get => _horizontalPadding;
        set => _horizontalPadding = value;
    }

		[JsonProperty("element_type")]
		[JsonConverter(typeof(StringEnumConverter))]
		public override Aspose.OMR.Generation.Config.Enums.ConfigType Type
		{
			get => _type;
			set => _type = value;
		}

		/// <summary>
		/// Calls the DefaultSetter for each of the four settings in turn and stores its result;
		/// unlike ContentConfig, FontSize passes true as the second argument.
		/// </summary>
		internal override void SetDefaultValues(DefaultSetter defaultSetter)
    {
        FontFamily = defaultSetter.FontFamilyOrDefault(FontFamily);
        FontSize = defaultSetter.FontSizeOrDefault(FontSize, true);
        FontStyle = defaultSetter.FontStyleOrDefault(FontStyle);
        BubbleSize = defaultSetter.BubbleSizeOrDefault(BubbleSize);
    }
}
