using Newtonsoft.Json;
using System.Collections.Generic;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Config.Elements;

namespace Aspose.OMR.Generation.Config
{
    /// <summary>
    /// template configuration
    /// </summary>
    public class TemplateConfig : ParentConfig
    {
        private string? gxo;
        /// <summary>
        /// gets or sets the name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public override string? Name
        {
            get => this.gxo;
            set { gxo = value; }
        }
        private List<BaseConfig> gxp = new List<BaseConfig>();
        /// <summary>
        /// gets or sets the list of children
        /// </summary>
        [JsonProperty(PropertyName = "children", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public override List<BaseConfig> Children
        {
            get => this.gxp;
            set { gxp = value; }
        }
        private ConfigType gxq = ConfigType.Template;
        /// <summary>
        /// gets or sets element type
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        [JsonProperty(PropertyName = "element_type")]
        public override ConfigType Type
        {
            get => this.gxq;
            set { gxq = value; }
        }

        /// <summary>
        /// sets default values
        /// </summary>
        /// <param name="setter">setter object</param>
        internal override void SetDefaultValues(DefaultSetter setter)
        {
        }
    }
}
