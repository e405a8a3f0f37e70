using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Aspose.OMR.Generation.Config.Enums;

namespace Aspose.OMR.Generation.Config.Elements.Table
{
    /// <summary>
    /// table title configuration. In other words table header
    /// </summary>
    public class TableTitleConfig : BaseConfig
    {
        private string? gws;
        /// <summary>
        /// gets or sets the name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public override string Name
        {
            get => this.gws;
            set { gws = value; }
        }
        /// <summary>
        /// Gets or sets the font family
        /// </summary>
        [JsonProperty(PropertyName = "font_family")]
        public string? FontFamily;
        /// <summary>
        /// gets or sets the font style
        /// </summary>
        [JsonProperty(PropertyName = "font_style")]
        [JsonConverter(typeof(FontStyleConverter))]
        public FontStyle FontStyle;
        /// <summary>
        /// gets or sets the font size
        /// </summary>
        [JsonProperty(PropertyName = "font_size")]
        public int FontSize;
        /// <summary>
        /// gets or sets the font color
        /// </summary>
        [JsonProperty(PropertyName = "color", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public Color Color;
        /// <summary>
        /// gets or sets the background color
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(PropertyName = "background_color", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public Color BackgroundColor;
        /// <summary>
        /// gets or sets the border type
        /// </summary>
        [JsonProperty(PropertyName = "border")]
        [JsonConverter(typeof(StringEnumConverter))]
        public BorderType BorderType;
        /// <summary>
        /// gets or sets the border size
        /// </summary>
        [JsonProperty(PropertyName = "border_size")]
        public int BorderSize;
        /// <summary>
        /// gets or sets the border color
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(PropertyName = "border_color", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public Color BorderColor;
        /// <summary>
        /// top border part
        /// </summary>
        private BorderStyle gwt;
        /// <summary>
        /// gets or sets the kind of top border
        /// </summary>
        [JsonProperty(PropertyName = "border_top_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public BorderStyle BorderTopStyle
        {
            get => this.gwt;
            set { gwt = value; }
        }
        /// <summary>
        /// bottom border part
        /// </summary>
        private BorderStyle gwu;
        /// <summary>
        /// gets or sets the kind of bottom border
        /// </summary>
        [JsonProperty(PropertyName = "border_bottom_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public BorderStyle BorderBottomStyle
        {
            get => this.gwu;
            set { gwu = value; }
        }
        /// <summary>
        /// Left border part
        /// </summary>
        private BorderStyle gwv;
        /// <summary>
        /// gets or sets the kind of left border
        /// </summary>
        [JsonProperty(PropertyName = "border_left_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public BorderStyle BorderLeftStyle
        {
            get => this.gwv;
            set { gwv = value; }
        }
        /// <summary>
        /// Right border part
        /// </summary>
        private BorderStyle gww;
        /// <summary>
        /// gets or sets the kind of right border
        /// </summary>
        [JsonProperty(PropertyName = "border_right_style", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public BorderStyle BorderRightStyle
        {
            get => this.gww;
            set { gww = value; }
        }
        private ConfigType gwx = ConfigType.TableTitle;
        /// <summary>
        /// gets or sets element type
        /// </summary>
        [JsonProperty(PropertyName = "element_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public override ConfigType Type
        {
            get => this.gwx;
            set { gwx = value; }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public TableTitleConfig() : base()
        {
            this.Color = Aspose.OMR.Generation.Color.Black;
            this.BorderType = BorderType.None;
            this.BackgroundColor = Aspose.OMR.Generation.Color.White;
        }

        /// <summary>
        /// sets default values
        /// </summary>
        /// <param name="setter">setter object</param>
        internal override void SetDefaultValues(DefaultSetter setter)
        {
            this.FontStyle = setter.FontStyleOrDefault(this.FontStyle);
            this.FontSize = setter.FontSizeOrDefault(this.FontSize, false);
            this.FontFamily = setter.FontFamilyOrDefault(this.FontFamily);
        }
    }
}
