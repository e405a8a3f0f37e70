/*
 * A leaf config holding only a name and the element_type tag Question; it derives from BaseConfig
 * directly, has no children, and its SetDefaultValues does nothing.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements.Table
{
    public class QuestionConfig : BaseConfig
    {
        private string _name;

        private ConfigType _type = ConfigType.Question;

        public QuestionConfig()
        {
        }

        [JsonProperty("name")]
        public override string Name { get { return _name; } set { _name = value; } }

        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("element_type")]
        public override ConfigType Type { get { return _type; } set { _type = value; } }


        internal override void SetDefaultValues(DefaultSetter defaultSetter)
        {
        }
    }
}
