/*
 * Holds a named container of child configs tagged VerticalChoiceBox, plus integer threshold and
 * top_padding values taken from JSON. Unlike the page and block configs, its constructor sets
 * nothing, so an omitted threshold or top_padding reads as 0, and SetDefaultValues does not fill
 * them in.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Aspose.OMR.Generation.Config.Elements.Parents
{
    public class VerticalChoiceBoxConfig : ParentConfig
    {
        private string _name;

        [JsonProperty("name")]
        public override string Name { get { return _name; } set { _name = value; } }

        private List<BaseConfig> _children = new();
        [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Include)]
        public override List<BaseConfig> Children { get { return _children; } set { _children = value; } }

        private ConfigType _type = ConfigType.VerticalChoiceBox;

        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("element_type")]
        public override ConfigType Type { get { return _type; } set { _type = value; } }
        /// <summary>
        /// Auto-property with no range check; any int from JSON, including a negative one, is
        /// stored as given.
        /// </summary>
        [JsonProperty("threshold")]
        public int Threshold
        {
            get; set;
        }
        [JsonProperty("top_padding")]
        public int TopPadding
        {
            get; set;
        }

        public VerticalChoiceBoxConfig()
        {
            
        }

        internal override void SetDefaultValues(DefaultSetter defaultSetter)
        {
        }
    }
}
