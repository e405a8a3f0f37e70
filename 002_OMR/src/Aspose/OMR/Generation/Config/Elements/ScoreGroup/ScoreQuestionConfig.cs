/*
 * Describes a score question container: child configs plus font settings, row proportions and a
 * score display mode. The constructor leaves font family, style and size unset, and
 * SetDefaultValues fills them in. It passes each current value to the DefaultSetter and stores
 * what comes back. Score display and proportions get no such fallback, and Proportions stays null
 * when row_proportions is missing from JSON because nothing creates that list.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Aspose.OMR.Generation.Config.Elements.ScoreGroup
{
    public class ScoreQuestionConfig : ParentConfig
    {
        private string _name;

        private string fontFamily;
        private FontStyle fontStyle;
        private int fontSize;
        private List<int> proportions;
        private ScoreDisplay scoreDisplay;

        [JsonProperty("font_family", NullValueHandling = NullValueHandling.Include)]
        public string FontFamily
        {
            get { return fontFamily; }
            set { fontFamily = value; }
        }
        [JsonProperty("font_style", NullValueHandling = NullValueHandling.Include), JsonConverter(typeof(FontStyleConverter))]
        public FontStyle FontStyle
        {
            get { return fontStyle; }
            set { fontStyle = value; }
        }
        [JsonProperty("font_size", NullValueHandling = NullValueHandling.Include)]
        public int FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                fontSize = value;
            }
        }
        /// <summary>
        /// Holds the list object that JSON or the caller supplied; the getter hands out that same
        /// list, so changes made through it affect this config.
        /// </summary>
        [JsonProperty("row_proportions")]
        public List<int> Proportions
        {
            get
            {
                return proportions;
            }
            set
            {
                proportions = value;
            }
        }
        [JsonProperty("score_display"), JsonConverter(typeof(StringEnumConverter))]
        public ScoreDisplay ScoreDisplay
        {
            get
            {
                return scoreDisplay;
            }
            set
            {
                scoreDisplay = value;
            }
        }

        [JsonProperty("name")]
        public override string Name { get { return _name; } set { _name = value; } }

        private List<BaseConfig> _children = new();
        [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Include)]
        public override List<BaseConfig> Children { get { return _children; } set { _children = value; } }

        private ConfigType _type = ConfigType.ScoreQuestion;

        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("element_type")]
        public override ConfigType Type { get { return _type; } set { _type = value; } }
        

        public ScoreQuestionConfig()
        {
        }

        /// <summary>
        /// Runs in order: style, then size, then family. Each call receives the current value, and
        /// its return value overwrites the property whatever it is.
        /// </summary>
        internal override void SetDefaultValues(DefaultSetter defaultSetter)
        {
            FontStyle = defaultSetter.FontStyleOrDefault(FontStyle);
            // The second argument is false here, as in TableHeaderConfig.
            FontSize = defaultSetter.FontSizeOrDefault(FontSize, false);
            FontFamily = defaultSetter.FontFamilyOrDefault(FontFamily);
        }
    }
}
