/*
 * Holds a score header leaf with a name, an integer score and a ScoreHeaderType written as its
 * enum name, tagged ScoreHeader. It derives from ContentConfig and overrides no SetDefaultValues,
 * unlike the ParentConfig-based classes here. Its only starting values are the field defaults: a
 * score of 0, a null name and the zero header type.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements.ScoreGroup
{
    public class ScoreHeaderConfig : ContentConfig
    {
        private int score;
        private string name;
        private ScoreHeaderType headerType;
        private ConfigType type = ConfigType.ScoreHeader;

        public ScoreHeaderConfig()
        {
        }

        /// <summary>
        /// Has no JsonProperty attribute, unlike the other members of this class.
        /// </summary>
        public int Score
        {
            get
            {
                return score;
            }
            set
            {
                score = value;
            }
        }

        [JsonProperty("name")]
        public override string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("header_type")]
        public ScoreHeaderType HeaderType
        {
            get
            {
                return headerType;
            }
            set
            {
                headerType = value;
            }
        }
        [JsonProperty("element_type"), JsonConverter(typeof(StringEnumConverter))]
        public override ConfigType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }
    }
}
