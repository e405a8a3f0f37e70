/*
 * JSON input for PDFAddWatermark: source PDF and password, destination, the pages to mark, a
 * watermark image file, opacity, rotation and a list of offsets.
 */
using System.Collections.Generic;

namespace DorroNix.Entity
{
    /// <summary>
    /// One offset pair; PDFAddWatermark adds one artifact position per entry, in list order.
    /// </summary>
    public class PDFWaterPos
    {
        [Newtonsoft.Json.JsonProperty("x")]
        public int X;
        [Newtonsoft.Json.JsonProperty("y")]
        public int Y;
    }
    public class PDFAddWatermarkTaskInput : ITaskInput
    {
        [Newtonsoft.Json.JsonProperty("source_file")]
        public string SourcePath;
        [Newtonsoft.Json.JsonProperty("pwd")]
        public string Password;
        [Newtonsoft.Json.JsonProperty("dest_path")]
        public string DestPath;
        [Newtonsoft.Json.JsonProperty("pages")]
        public int[] Pages;
        /// <summary>
        /// Opened and decoded as an image for both watermark commands, so it must be a readable
        /// image file.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("water_path")]
        public string WaterMarkPath;
        [Newtonsoft.Json.JsonProperty("opacity")]
        public float Opacity;
        [Newtonsoft.Json.JsonProperty("rotate")]
        public int Rotate;
        /// <summary>
        /// The key is "Pos", unlike the lowercase keys above; PDFAddWatermark reads its Count for
        /// every marked page, so an absent key ends the task in Fail.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Pos")]
        public List<PDFWaterPos> WaterPos { get; set; }

        public override string ToString()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

    }
}
