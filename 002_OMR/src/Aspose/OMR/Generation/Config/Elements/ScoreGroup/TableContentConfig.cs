/*
 * Carries a column index and a row index, both plain ints read from the column and row keys, on a
 * ContentConfig leaf tagged TableContent.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config.Elements.ScoreGroup
{
    public class TableContentConfig : ContentConfig
    {
        private int column;
        private int row;

        private ConfigType _type = ConfigType.TableContent;

        /// <summary>
        /// Sets nothing, so a missing column or row in JSON reads as 0.
        /// </summary>
        public TableContentConfig()
        {
        }

        [JsonProperty("column")]
        public int Column
        {
            get { return column; }
            set { column = value; }
        }

        [JsonProperty("row")]
        public int Row
        {
            get { return row; }
            set { row = value; }
        }

        [JsonProperty("element_type"), JsonConverter(typeof(StringEnumConverter))]
        public override ConfigType Type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}
