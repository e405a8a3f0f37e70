/*
 * JSON input for PDFCompress: source PDF, password, destination file and a compression level.
 */
namespace DorroNix.Entity
{
    public class PDFCompressTaskInput : ITaskInput
    {
        [Newtonsoft.Json.JsonProperty("source_file")]
        public string SourcePath;
        [Newtonsoft.Json.JsonProperty("pwd")]
        public string Password;
        [Newtonsoft.Json.JsonProperty("dest_path")]
        public string DestPath;
        /// <summary>
        /// 0 copies the file; 70 sets quality 60 without recompression; 71 to 89 recompress at 60;
        /// 90 and up at 50; any other value uses quality 70 without recompression.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("level")]
        public int CompressLevel;

        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
