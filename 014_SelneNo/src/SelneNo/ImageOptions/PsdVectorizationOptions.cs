/*
 * Holds one Json.NET serializable setting, the PSD vector data composition mode, defaulting to
 * SingleSmartObject. Under opt-in serialization only the private field marked JsonProperty is read
 * and written, so JSON without that key keeps the constructor's default.
 */
namespace SelneNo.ImageOptions
{
    using Newtonsoft.Json;

    [JsonObject(MemberSerialization.OptIn)]
    public class PsdVectorizationOptions
    {
        [JsonProperty()]
        private SelneNo.FileFormats.Psd.VectorDataCompositionMode vectorDataCompositionMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="PsdVectorizationOptions" /> class.
        /// </summary>
        [JsonConstructor()]
        public PsdVectorizationOptions()
        {
            this.vectorDataCompositionMode = SelneNo.FileFormats.Psd.VectorDataCompositionMode.SingleSmartObject;
        }

        public SelneNo.FileFormats.Psd.VectorDataCompositionMode VectorDataCompositionMode 
        { 
            get
            { 
                return this.vectorDataCompositionMode;
            }
            set 
            { 
                this.vectorDataCompositionMode = value;
            } 
        }
    }
}
