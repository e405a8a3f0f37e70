/*
 * JSON input for ImageToPDF: the image files, one page each in array order, the output PDF, and
 * integer codes for compression, quality, page size, orientation and margin.
 */
using Newtonsoft.Json;

namespace DorroNix.Entity
{
    public class ImageToPDFTaskInput : ITaskInput
    {
        [JsonProperty("source_file")] public string[] SourceFile;
        [JsonProperty("dest_path")] public string DestPath;
        [JsonProperty("compress")] public int Compress = 0;  //0:off 1:on
        /// <summary>
        /// Used only when Compress is above 0, and ImageToPDF passes it with image recompression
        /// turned off.
        /// </summary>
        [JsonProperty("quality")] public int Quality = 0;
        [JsonProperty("page_size")] public int PageSize = 0;    //0 orgin 1 a1 2 a2 3 a3 4 a4 5 a5 6 a6
        /// <summary>
        /// ImageToPDF swaps width and height for 1 only when page_size is above 0.
        /// </summary>
        [JsonProperty("page_direction")] public int PageDirection = -1;    //-1 orgin 0 vertical 1 horizontal
        /// <summary>
        /// ImageToPDF turns 1 into 30 and 2 into 60; any other value gives 0.
        /// </summary>
        [JsonProperty("page_margin")] public int PageMargin = 0;    //0 无 1 小 2 大

        public static ImageToPDFTaskInput Parse(string json)
        {
            return JsonConvert.DeserializeObject<ImageToPDFTaskInput>(json);
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
