/*
 * JSON input for PDFRotate: source PDF, password, destination file, a page range, and a rotation
 * in degrees.
 */
using Newtonsoft.Json;

namespace DorroNix.Entity
{
    public class PDFRotateTaskInput : ITaskInput
    {
        [JsonProperty("source_file")]
        public string SourceFile;
        [JsonProperty("pwd")]
        public string Password;
        [JsonProperty("dest_path")]
        public string DestPath;
        [JsonProperty("start_page")]
        public int StartPage;
        [JsonProperty("end_page")]
        public int EndPage;
        /// <summary>
        /// PDFRotate divides this by 90 with integer division, so 90 adds one quarter turn, 270
        /// adds three, and 45 adds none.
        /// </summary>
        [JsonProperty("rotate")]
        public int Rotate;

        public static TaskInput Parse(string json)
        {
            return JsonConvert.DeserializeObject<TaskInput>(json);
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
