/*
 * Describes a table header container with child configs and a font family, style and size,
 * serialized with Newtonsoft; the style goes through FontStyleConverter. The font settings are
 * public fields rather than properties. SetDefaultValues replaces each one with the result of the
 * matching DefaultSetter call, in the same order and with the same false size argument as
 * ScoreQuestionConfig.
 */
using Aspose.OMR.Generation.Config.Elements.ScoreGroup;
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Aspose.OMR.Generation.Config.Elements.Table
{
    public class TableHeaderConfig : ParentConfig
    {
        private string _name;

        [JsonProperty("name")]
        public override string Name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// A public field, so callers can assign it directly; the JsonProperty attribute still lets
        /// Newtonsoft read and write it.
        /// </summary>
        [JsonProperty("font_family")]
        public string FontFamily;
        [JsonProperty("font_style"), JsonConverter(typeof(FontStyleConverter))]
        public FontStyle FontStyle;
        [JsonProperty("font_size")]
        public int FontSize;

        private List<BaseConfig> _children = new();
        [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Include)]
        public override List<BaseConfig> Children { get { return _children; } set { _children = value; } }

        private ConfigType _type = ConfigType.TableHeader;

        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("element_type")]
        public override ConfigType Type { get { return _type; } set { _type = value; } }



        public TableHeaderConfig()
        {
        }

        internal override void SetDefaultValues(DefaultSetter defaultSetter)
        {
            FontStyle = defaultSetter.FontStyleOrDefault(FontStyle);
            FontSize = defaultSetter.FontSizeOrDefault(FontSize, false);
            FontFamily = defaultSetter.FontFamilyOrDefault(FontFamily);
        }
    }
}
