/*
 * Describes a content element of a generated form as a settings object: each property reads and
 * writes one backing field and is bound to a snake_case JSON key through Newtonsoft attributes,
 * with enum values written by name. After loading, SetDefaultValues fills the font family, size,
 * style and alignment through the DefaultSetter it receives.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Color = System.Drawing.Color;

namespace Aspose.OMR.Generation.Config.Elements;

public class ContentConfig : BaseConfig
{
    private string _name;
    private string _fontFamily;
    private FontStyle _fontStyle;
    private int _fontSize;
    private Color _color;
    private ContentType _contentType;
    private AlignmentEnum _alignment;
		/// <summary>
		/// Starts as ConfigType.Content, so a newly built instance reports its kind without any
		/// JSON; an element_type key in the input replaces it.
		/// </summary>
		private Aspose.OMR.Generation.Config.Enums.ConfigType _type = ConfigType.Content;

		public ContentConfig()
    {
    }

		[JsonProperty("name")]
    public override string Name
    {
        get => _name;
        set => _name = value;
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

    /// <summary>
    /// With DefaultValueHandling.Ignore, a Color equal to default(Color) is left out when
    /// serializing.
    /// </summary>
    [JsonProperty("color", NullValueHandling = NullValueHandling.Ignore,
        DefaultValueHandling = DefaultValueHandling.Ignore)]
    [JsonConverter(typeof(StringEnumConverter))]
    public Color Color
    {
        get => _color;
        set => _color = value;
    }

    [JsonProperty("content_type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public ContentType ContentType
    {
        get => _contentType;
        set => _contentType = value;
    }

    [JsonProperty("align")]
    [JsonConverter(typeof(StringEnumConverter))]
    public AlignmentEnum Alignment
    {
        get => _alignment;
        set => _alignment = value;
    }

		[JsonProperty("element_type")]
		[JsonConverter(typeof(StringEnumConverter))]
		public override Aspose.OMR.Generation.Config.Enums.ConfigType Type
		{
			get => _type;
			set => _type = value;
		}

		/// <summary>
		/// Each of the four settings is replaced by what the DefaultSetter returns for it. FontSize
		/// passes false as the second argument, where BubbleArrayConfig passes true, and alignment
		/// passes AlignmentEnum.undefined. Color and ContentType are not touched here.
		/// </summary>
		internal override void SetDefaultValues(DefaultSetter defaultSetter)
    {
        FontFamily = defaultSetter.FontFamilyOrDefault(FontFamily);
        FontSize = defaultSetter.FontSizeOrDefault(FontSize, false);
        FontStyle = defaultSetter.FontStyleOrDefault(FontStyle);
        Alignment = defaultSetter.AlignmentOrDefault(Alignment, AlignmentEnum.undefined);
    }
}
