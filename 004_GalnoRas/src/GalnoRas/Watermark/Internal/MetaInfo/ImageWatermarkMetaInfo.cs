/*
 * Metadata for an image watermark: its size and format serialized under short JSON keys, alongside
 * the base watermark fields.
 */
using Newtonsoft.Json;

namespace GalnoRas.Watermark.Internal.MetaInfo
{
    internal class ImageWatermarkMetaInfo : WatermarkMetaInfo
    {
        private int size;
        private string format;

        //Size
        [JsonProperty("SZ")]
        public int Size { get => size; set => size = value; }

        //Format
        [JsonProperty("FM")]
        public string Format { get => format; set => format = value; }
    }
}
