/*
 * Holds a border's width, color and on/off flag, mapped to the JSON keys size, color and disable,
 * with the color written as its enum name.
 */
using Aspose.OMR.Generation.Config;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.Generation.Config
{
    public class BorderStyle
    {
        [Newtonsoft.Json.JsonProperty("size")]
        public int BorderSize { get; set; }
        [Newtonsoft.Json.JsonProperty("color")]
        [Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
        public Color BorderColor { get; set; }
        [Newtonsoft.Json.JsonProperty("disable")]
        public bool Disable { get; set; }
    }
}
