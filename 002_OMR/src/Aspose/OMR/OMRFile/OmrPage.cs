using System.Collections.Generic;
using Aspose.OMR.Generation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Aspose.OMR.OMRFile
{
    /// <summary>
    /// Class used for serialized a imported questionnaire.
    /// </summary>
    internal class OmrPage
    {
        /// <summary>
        /// Initializes a new instance of the OmrPageclass.
        /// </summary>
        internal OmrPage()
        {
            Elements = new List<OmrElement>();
        }

        /// <summary>
        /// Gets or sets the imported page height.
        /// </summary>
        /// <value>
        /// The imported page height.
        /// </value>
        [JsonProperty("Height", Order = 1)]
        internal int Height { get; set; }

        /// <summary>
        /// Gets or sets the imported page width.
        /// </summary>
        /// <value>
        /// The imported page width.
        /// </value>        
        [JsonProperty("Width", Order = 2)]
        internal int Width { get; set; }


        /// <summary>
        /// Gets or sets the imported page image format.
        /// </summary>
        /// <value> 
        /// The imported page image format.
        /// </value>
        [JsonProperty("ImageFormat", Order = 4)]
        internal string ImageFormat { get; set; }

        /// <summary>
        /// Gets or sets the imported page image name.
        /// </summary>
        /// <value> 
        /// The imported page image name.
        /// </value>
        [JsonProperty("ImageName", Order = 5)]
        internal string ImageName { get; set; }

        /// <summary>
        /// Gets or sets the imported page rotation point position.
        /// </summary>
        /// <value>
        /// The imported page rotation point position.
        /// </value>
        [JsonProperty("RotationPointPosition", Order = 6), JsonConverter(typeof(StringEnumConverter))]
        internal RotationPointPosition RotationPointPosition { get; set; }

        /// <summary>
        /// Gets or sets the list of frames on imported page.
        /// </summary>
        /// <value>
        /// The list of frames on imported page.
        /// </value>
        [JsonProperty("Elements", Order = 3)]
        internal List<OmrElement> Elements;
    }
}
