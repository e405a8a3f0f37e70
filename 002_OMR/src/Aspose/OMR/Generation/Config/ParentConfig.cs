using Newtonsoft.Json;
using System.Collections.Generic;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Config.Elements;

namespace Aspose.OMR.Generation.Config
{
    /// <summary>
    /// Configuration of elements which accepts other configuration elements
    /// </summary>
    public abstract class ParentConfig : BaseConfig
    {
        /// <summary>
        /// gets or sets the list of child configurations
        /// </summary>
        [JsonProperty(PropertyName = "children", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public abstract List<BaseConfig> Children { get; set; }
    }
}
