/*
 * Holds a single integer score for one answer element tagged ScoreAnswer, built on ContentConfig,
 * unlike the container configs beside it.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements.ScoreGroup
{
    public class ScoreAnswerConfig : ContentConfig
    {
        private int score;
        private ConfigType type = ConfigType.ScoreAnswer;

        public ScoreAnswerConfig()
        {

        }
        /// <summary>
        /// Unlike the snake_case keys elsewhere, this maps to the capitalized JSON key Score.
        /// </summary>
        [JsonProperty("Score")]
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
