/*
 * Holds one bubble field of an OMR template as data for Newtonsoft.Json, with a fixed property
 * order set by the Order values. The field keeps a list of bubble positions and one bubble size
 * shared by all of them, plus a JPEG quality and a required flag.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Aspose.OMR.OMRFile;

internal sealed class BubbleFieldElement : OmrElement
{
    #region Properties

    [JsonProperty("Type", Order = 1)]
    internal override string Type { get; set; } = "Aspose_OMR_Template";

    [JsonProperty("BubbleHeight", Order = 7)]
    internal int BubbleHeight { get; set; }

    [JsonProperty("BubbleWidth", Order = 8)]
    internal int BubbleWidth { get; set; }

    [JsonProperty("Bubbles", Order = 9)]
    internal List<BubbleData> Bubbles { get; set; }

    [JsonProperty("JpegQuality", Order = 10)]
    internal int JpegQuality { get; set; }

    [JsonProperty("Required", Order = 11)]
    internal bool Required { get; set; }
    #endregion

    internal BubbleFieldElement()
    {
        // Bubbles starts as an empty list, so AddBubble can append to it without a null check.
        Bubbles = new List<BubbleData>();
    }

    internal void AddBubble(string name, System.Drawing.Rectangle rectangle, bool required)
    {
        AddBubble(name, rectangle.Width, rectangle.Height, rectangle.Top, rectangle.Left, required);
    }

    internal void AddBubble(string name, int width, int height, int top, int left, bool required)
    {
        BubbleData answer = new BubbleData();
        answer.Value = name;
        answer.Top = top;
        answer.Left = left;
        answer.IsValid = required;
        Bubbles.Add(answer);
        // Width and height are stored once for the whole field, so each call overwrites them and
        // the last added bubble sets the size for all.
        BubbleWidth = width;
        BubbleHeight = height;
    }
}
