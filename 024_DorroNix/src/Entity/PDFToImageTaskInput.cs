/*
 * Page-range task input plus a flag asking PDFToImage to stack the pages into a single image.
 */
namespace DorroNix.Entity
{
    using Newtonsoft.Json;

    public class PDFToImageTaskInput : TaskInput
    {
        [JsonProperty("merge")]
        public bool Merge;
    }
}
