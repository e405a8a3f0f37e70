/*
 * Metadata for a text watermark, adding its text under JSON key TX.
 */
using Newtonsoft.Json;

namespace GalnoRas.Watermark.Internal.MetaInfo
{
    internal class TextWatermarkMetaInfo : WatermarkMetaInfo
    {
        private string text;

        [JsonProperty("TX")]
        public string Text { get => text; set => text = value; }
    }
}
