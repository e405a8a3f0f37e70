/*
 * Carries the JSON input of a CAD-to-PDF task: source drawing, destination file, output page width
 * and height, and a background color name.
 */
using Newtonsoft.Json;

namespace DorroNix.Entity
{
    public class CadToPDFTaskInput : ITaskInput
    {
        [JsonProperty("source_file")] public string SourceFile;   
        [JsonProperty("dest_path")] public string DestPath;
        /// <summary>
        /// Json.NET assigns only the keys that are present, so a missing width or height keeps
        /// 1600.
        /// </summary>
        [JsonProperty("width")] public int PDFWidth = 1600;
        [JsonProperty("height")] public int PDFHeight = 1600;
        /// <summary>
        /// CadToPDF compares this exactly with "white" and "black"; any other value, null included,
        /// leaves the library's default background.
        /// </summary>
        [JsonProperty("bgcolor")] public string PDFBackColor;   

        public static CadToPDFTaskInput Parse(string json)
        {
            return JsonConvert.DeserializeObject<CadToPDFTaskInput>(json);
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
