/*
 * Mirrors QuestionConfig with the tag TableAnswer: a named BaseConfig leaf without children whose
 * SetDefaultValues leaves it unchanged. Name stays null when JSON leaves out the name key.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements.Table
{
    public class TableAnswerConfig : BaseConfig
    {
        private string _name;

        private ConfigType _type = ConfigType.TableAnswer;

        [JsonProperty("name")]
        public override string Name { get { return _name; } set { _name = value; } }

        [JsonProperty("element_type"), JsonConverter(typeof(StringEnumConverter))]
        public override ConfigType Type { get { return _type; } set { _type = value; } }
        public TableAnswerConfig() { }

        internal override void SetDefaultValues(DefaultSetter defaultSetter)
        {
        }
    }
}
