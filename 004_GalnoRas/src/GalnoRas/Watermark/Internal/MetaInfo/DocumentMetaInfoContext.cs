/*
 * JSON-serialized header for a document's watermark metadata, holding the watermark list and the
 * version of the assembly that defines this type.
 */
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;

namespace GalnoRas.Watermark.Internal.MetaInfo
{
    internal class DocumentMetaInfoContext
    {
        private string version;
        private List<WatermarkMetaInfo> watermarks;

        public DocumentMetaInfoContext()
        {
            Version = GetType().GetTypeInfo().Assembly.GetName().Version.ToString();
        }

        [JsonProperty("VER")]
        public string Version { get => version; set => version = value; }
        /// <summary>
        /// Has no JsonProperty, so it serializes under its property name; it is null until
        /// assigned.
        /// </summary>
        public List<WatermarkMetaInfo> Watermarks { get => watermarks; set => watermarks = value; }
    }
}
