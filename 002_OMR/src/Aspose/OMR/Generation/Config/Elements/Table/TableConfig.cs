/*
 * Describes a table container holding child configs, an answers count and a TableType written as
 * its enum name. The constructor sets AnswersCount to 0 and TableType to None, so a table read
 * from JSON without those keys keeps them. SetDefaultValues adds nothing further.
 */
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Config.Elements.Table;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Aspose.OMR.Generation.Config.Elements.Table
{
    public class TableConfig : ParentConfig
    {
        private string _name;
        private int answersCount;
        private TableType tableType;

        [JsonProperty("name")]
        public override string Name { get { return _name; } set { _name = value; } }

        private List<BaseConfig> _children = new();
        [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Include)]
        public override List<BaseConfig> Children { get { return _children; } set { _children = value; } }
        /// <summary>
        /// Stored apart from Children; nothing here makes it match the number of children or
        /// rejects a negative count.
        /// </summary>
        [JsonProperty("answers_count")]
        public int AnswersCount
        {
            get
            {
                return answersCount;
            }
            set
            {
                answersCount = value;
            }
        }
        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("table_type")]
        public TableType TableType
        {
            get
            {
                return tableType;
            }
            set
            {
                tableType = value;
            }
        }

        private ConfigType _type = ConfigType.Table;

        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("element_type")]
        public override ConfigType Type { get { return _type; } set { _type = value; } }

        /// <summary>
        /// Setting 0 repeats the int default, while None is set explicitly so the enum starts there
        /// whatever value its zero holds.
        /// </summary>
        public TableConfig()
        {
            AnswersCount = 0;
            TableType = TableType.None;
        }

        internal override void SetDefaultValues(DefaultSetter defaultSetter)
        {
        }
    }
}
