using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Config.Elements.Table;

namespace Aspose.OMR.Generation.Config.Elements
{
    /// <summary>
    /// Text configuration
    /// </summary>
    public class TextConfig : BaseConfig
    {
        private string? gwy;
        /// <summary>
        /// gets or sets the name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public override string Name
        {
            get => this.gwy;
            set { gwy = value; }
        }
        private string? gwz;
        /// <summary>
        /// gets or sets the font family
        /// </summary>
        [JsonProperty(PropertyName = "font_family", NullValueHandling = NullValueHandling.Ignore)]
        public string? FontFamily
        {
            get => this.gwz;
            set { gwz = value; }
        }
        private FontStyle gxa;
        /// <summary>
        /// gets or sets the font style
        /// </summary>
        [JsonProperty(PropertyName = "font_style", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(FontStyleConverter))]
        public FontStyle FontStyle
        {
            get => this.gxa;
            set { gxa = value; }
        }
        private int gxb;
        /// <summary>
        /// gets or sets the font size
        /// </summary>
        [JsonProperty(PropertyName = "font_size", NullValueHandling = NullValueHandling.Ignore)]
        public int FontSize
        {
            get => this.gxb;
            set { gxb = value; }
        }
        private AlignmentEnum gxc;
        /// <summary>
        /// gets or sets the alignment
        /// </summary>
        [JsonProperty(PropertyName = "align", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public AlignmentEnum TextAlignment
        {
            get => this.gxc;
            set { gxc = value; }
        }
        private Color gxd;
        /// <summary>
        /// gets or sets the font color
        /// </summary>
        [JsonProperty(PropertyName = "color", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public Color Color
        {
            get => this.gxd;
            set { gxd = value; }
        }
        private ConfigType gxe;
        /// <summary>
        /// gets or sets element type
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(PropertyName = "element_type")]
        public override ConfigType Type
        {
            get => this.gxe;
            set { gxe = value; }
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
            this.TextAlignment = setter.AlignmentOrDefault(this.TextAlignment, AlignmentEnum.undefined);
        }
    }
}
