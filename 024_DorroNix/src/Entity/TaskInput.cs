/*
 * Shared JSON input for page-range tasks: source file, password, destination, and a first and last
 * page, used by the Excel, Word, PowerPoint and PDF-to-image converters.
 */
using Newtonsoft.Json;

namespace DorroNix.Entity
{
    public class TaskInput : ITaskInput
    {
        [JsonProperty("source_file")]
        public string SourceFile;
        [JsonProperty("pwd")]
        public string Password;
        [JsonProperty("dest_path")]
        public string DestPath;
        /// <summary>
        /// A missing key leaves 0; each converter clamps or trims the range in its own way.
        /// </summary>
        [JsonProperty("start_page")]
        public int StartPage;
        [JsonProperty("end_page")]
        public int EndPage;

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
