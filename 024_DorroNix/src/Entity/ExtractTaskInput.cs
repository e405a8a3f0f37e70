/*
 * JSON input for ExtractPage: source PDF, password, destination file, and the page numbers to copy
 * in the order listed.
 */
namespace DorroNix.Entity
{
    using Newtonsoft.Json;

    public class ExtractTaskInput : ITaskInput
    {
        [JsonProperty("source_file")]
        public string SourcePath;
        [JsonProperty("pwd")]
        public string Password;
        [JsonProperty("dest_path")]
        public string DestPath;
        /// <summary>
        /// ExtractPage skips numbers below 1 or above the page count and copies duplicates again.
        /// </summary>
        [JsonProperty("pages")]
        public int[] ExtractPages;

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
