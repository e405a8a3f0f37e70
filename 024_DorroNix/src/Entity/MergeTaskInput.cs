/*
 * JSON input for PDFMerge: a list of files, each with its own password and page list, and one
 * destination PDF path.
 */
namespace DorroNix.Entity
{
    using Newtonsoft.Json;

    public class MergeTaskInput : ITaskInput
    {
        /// <summary>
        /// Pages is passed on to the PDFUtil merge method chosen by the file's extension.
        /// </summary>
        public class FileItem
        {
            [JsonProperty("path")]
            public string FilePath;
            [JsonProperty("pwd")]
            public string Password;
            [JsonProperty("pages")]
            public int[] Pages;
        }

        /// <summary>
        /// PDFMerge regroups this list by extension before merging, so input order is kept only
        /// within one extension.
        /// </summary>
        [JsonProperty("source_file_list")]
        public FileItem[] SourceFileList;
        [JsonProperty("dest_path")]
        public string DestPath;

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
