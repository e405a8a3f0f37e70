using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Elements.Table;

namespace Aspose.OMR.Generation.Config.Elements
{
    /// <summary>
    /// WriteIn configuration
    /// </summary>
    public class WriteInConfig : BaseConfig
    {
        private string? gxf;
        /// <summary>
        /// gets or sets the name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public override string Name
        {
            get => this.gxf;
            set { gxf = value; }
        }
        /// <summary>
        /// Default constructor
        /// </summary>
        public WriteInConfig() : base()
        {
            this.Hint = StringResolver.Lookup(-1098455445);
        }
        private string? gxg;
        /// <summary>
        /// gets or sets the element hint
        /// </summary>
        [JsonProperty(PropertyName = "hint")]
        public string? Hint
        {
            get => this.gxg;
            set { gxg = value; }
        }
        private bool gxh;
        /// <summary>
        /// gets or sets whether the element is required
        /// </summary>
        [JsonProperty(PropertyName = "required")]
        public bool Required
        {
            get => this.gxh;
            set { gxh = value; }
        }
        /// <summary>
        /// gets or sets the font family
        /// </summary>
        [JsonProperty(PropertyName = "font_family", NullValueHandling = NullValueHandling.Ignore)]
        public string? FontFamily
        {
            get => this.gxi;
            set { gxi = value; }
        }
        private string? gxi;
        /// <summary>
        /// gets or sets the font style
        /// </summary>
        [JsonProperty(PropertyName = "font_style", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(FontStyleConverter))]
        public FontStyle FontStyle
        {
            get => this.gxj;
            set { gxj = value; }
        }
        private FontStyle gxj;
        /// <summary>
        /// gets or sets the font size
        /// </summary>
        [JsonProperty(PropertyName = "font_size", NullValueHandling = NullValueHandling.Ignore)]
        public int FontSize
        {
            get => this.gxk;
            set { gxk = value; }
        }
        private int gxk;
        private Color gxl;
        /// <summary>
        /// gets or sets the font color
        /// </summary>
        [JsonProperty(PropertyName = "color", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public Color Color
        {
            get => this.gxl;
            set { gxl = value; }
        }
        private bool gxm;
        /// <summary>
        /// gets or sets whether the font is adaptive
        /// </summary>
        [JsonProperty(PropertyName = "adaptive")]
        public bool Adaptive
        {
            get => this.gxm;
            set { gxm = value; }
        }
        private ConfigType gxn = ConfigType.WriteIn;
        /// <summary>
        /// gets or sets element type
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(PropertyName = "element_type")]
        public override ConfigType Type
        {
            get => this.gxn;
            set { gxn = value; }
        }

        /// <summary>
        /// sets default values
        /// </summary>
        /// <param name="setter">setter object</param>
        internal override void SetDefaultValues(DefaultSetter setter)
        {
            this.FontFamily = setter.FontFamilyOrDefault(this.FontFamily);
            this.FontSize = setter.FontSizeOrDefault(this.FontSize, false);
            this.FontStyle = setter.FontStyleOrDefault(this.FontStyle);
        }
    }
}
