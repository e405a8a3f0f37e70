/*
 * JSON input for PDFDeletePages: source PDF, password, destination file, and the 1-based numbers
 * of pages to leave out.
 */
using System.Collections.Generic;

namespace DorroNix.Entity
{
    public class PDFDeletePagesTaskInput : ITaskInput
    {
        [Newtonsoft.Json.JsonProperty("source_file")]
        public string SourcePath;
        [Newtonsoft.Json.JsonProperty("pwd")]
        public string Password;
        [Newtonsoft.Json.JsonProperty("dest_path")]
        public string DestPath;
        /// <summary>
        /// Only membership is tested, so duplicates and numbers outside the document have no
        /// effect.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("pages")]
        public List<int> DeletePages;

        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }
    }
}
