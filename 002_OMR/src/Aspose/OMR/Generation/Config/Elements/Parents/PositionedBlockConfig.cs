/*
 * Holds a container placed at an explicit x, y, width and height, with nested child configs,
 * serialized through Newtonsoft attributes. The constructor sets every coordinate and size to -1.
 * A block read from JSON keeps -1 for each key it leaves out, which separates an absent value from
 * an explicit 0.
 */
using Aspose.OMR.Generation.Config.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Aspose.OMR.Generation.Config.Elements.Parents
{
    public class PositionedBlockConfig : ParentConfig
    {
        private string _name;

        private int _xPosition;
        private int _yPosition;
        private int _width;
        private int _height;
        [JsonProperty("name")]
        public override string Name { get { return _name; } set { _name = value; } }

        private List<BaseConfig> _children = new();
        [JsonProperty("children", DefaultValueHandling = DefaultValueHandling.Include)]
        public override List<BaseConfig> Children { get { return _children; } set { _children = value; } }
        /// <summary>
        /// Read from and written to the short key x; the getter returns the stored value unchanged,
        /// including -1.
        /// </summary>
        [JsonProperty("x")]
        public int XPosition
        {
            get
            {
                return _xPosition;
            }
            set { _xPosition = value; }
        }
        [JsonProperty("y")]
        public int YPosition
        {
            get
            {
                return _yPosition;
            }
            set { _yPosition = value; }
        }
        [JsonProperty("width")]
        public int Width
        {
            get
            {
                return _width;
            }
            set { _width = value; }
        }
        [JsonProperty("height")]
        public int Height
        {
            get
            {
                return _height;
            }
            set { _height = value; }
        }

        private ConfigType _type = ConfigType.PositionedBlock;

        [JsonConverter(typeof(StringEnumConverter)), JsonProperty("element_type")]
        public override ConfigType Type { get { return _type; } set { _type = value; } }

        /// <summary>
        /// Sets all four values to -1; because SetDefaultValues is empty, these markers stay until
        /// JSON or a caller overwrites them.
        /// </summary>
        public PositionedBlockConfig()
        {
            XPosition = -1;
            YPosition = -1;
            Width = -1;
            Height = -1;
        }

        internal override void SetDefaultValues(DefaultSetter defaultSetter)
        {
        }
    }
}
