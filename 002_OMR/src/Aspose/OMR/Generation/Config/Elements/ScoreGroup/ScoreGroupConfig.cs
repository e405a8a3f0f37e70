/*
 * Describes a score group container: a named list of child configs plus a ScoreGroupType stored as
 * its enum name. Neither the constructor nor SetDefaultValues sets the group type, so a group read
 * from JSON without score_group_type keeps the enum's zero value.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Aspose.OMR.Generation.Config.Elements.ScoreGroup
{
    public class ScoreGroupConfig : ParentConfig
    {
        private string _name;
        private ScoreGroupType scoreGroupType;

        [JsonProperty("name")]
        public override string Name { get { return _name; } set { _name = value; } }

        private List<BaseConfig> _children = new();
        [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Include)]
        public override List<BaseConfig> Children { get { return _children; } set { _children = value; } }
        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("score_group_type")]
        public ScoreGroupType ScoreGroupType
        {
            get
            {
                return scoreGroupType;
            }
            set
            {
                scoreGroupType = value;
            }
        }

        /// <summary>
        /// Initialized to ScoreGroup; JSON can overwrite it because the setter is public and bound
        /// to element_type.
        /// </summary>
        private ConfigType _type = ConfigType.ScoreGroup;

        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("element_type")]
        public override ConfigType Type { get { return _type; } set { _type = value; } }

        public ScoreGroupConfig()
        {

        }
        
        
        /// <summary>
        /// Leaves the group type and the children as they are.
        /// </summary>
        internal override void SetDefaultValues(DefaultSetter defaultSetter)
        {
        }
    }

}
