/*
 * Describes one group of answer bubbles as an OMR element that Newtonsoft can serialize: the
 * group's rectangle, alignment flags, one bubble size shared by the group, the bubble list and
 * optional selection settings. The marked internal properties are written in their Order values.
 * The default Type string is the same looked-up name that OmrElementConverter maps back to
 * BubbleGroup when reading, so a group written with its default Type is read back as a
 * BubbleGroup. Callers fill the list through AddBubble, which also keeps the group's bubble size
 * current.
 */
using Aspose.OMR.OMRFile;
using System.Collections.Generic;
using System.Drawing;

internal class BubbleGroup : OmrElement
{
    private string type = StringResolver.Lookup(-1098472198);[Newtonsoft.Json.JsonProperty("Type", Order = 1)]internal override string Type
    {
        get { return type; }set { type = value; }
    }
    /// <summary>
    /// Every other constructor chains here, so Bubbles is never null after construction and
    /// AddBubble can append without a check.
    /// </summary>
    internal BubbleGroup() : base() { Bubbles = new List<BubbleData>(); }
    internal BubbleGroup(int top, int left, int width, int height) : this() { Top = top; Left = left; Width = width; Height = height; }
    /// <summary>
    /// Copies position and size straight from the rectangle: bounds at X 10, Y 40, size 200 by 30
    /// give Left 10, Top 40, Width 200 and Height 30.
    /// </summary>
    internal BubbleGroup(Rectangle bounds, string name) : this() { Top = bounds.Top; Left = bounds.Left; Width = bounds.Width; Height = bounds.Height; Name = name; }
    private bool alignedHorizontally; [Newtonsoft.Json.JsonProperty("AlignedHorizontally", Order = 7)]internal bool AlignedHorizontally
    {
        get { return alignedHorizontally; }set { alignedHorizontally = value; }
    }
    private bool alignedVertically; [Newtonsoft.Json.JsonProperty("AlignedVertically", Order = 8)]internal bool AlignedVertically
    {
        get { return alignedVertically; }set { alignedVertically = value; }
    }
    private int bubbleHeight; [Newtonsoft.Json.JsonProperty("BubbleHeight", Order = 9)]internal int BubbleHeight
    {
        get { return bubbleHeight; }set { bubbleHeight = value; }
    }
    private int bubbleWidth; [Newtonsoft.Json.JsonProperty("BubbleWidth", Order = 10)]internal int BubbleWidth
    {
        get { return bubbleWidth; }set { bubbleWidth = value; }
    }
    private List<BubbleData> bubbles; [Newtonsoft.Json.JsonProperty("Bubbles", Order = 11)]internal List<BubbleData> Bubbles
    {
        get { return bubbles; }set { bubbles = value; }
    }
    /// <summary>
    /// While this is null the property is left out of the JSON because of
    /// DefaultValueHandling.Ignore; a true or false value is written.
    /// </summary>
    private bool? multiselect; [Newtonsoft.Json.JsonProperty("Multiselect", Order = 12, DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)]internal bool? Multiselect
    {
        get { return multiselect; }set { multiselect = value; }
    }
    private Aspose.OMR.Generation.Orientation orientation = Aspose.OMR.Generation.Orientation.Horizontal;
    /// <summary>
    /// Written as the enum member's name rather than its number, and Horizontal if never set.
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter)), Newtonsoft.Json.JsonProperty("Orientation", Order = 13)]internal Aspose.OMR.Generation.Orientation Orientation
    {
        get { return orientation; }set { orientation = value; }
    }
    /// <summary>
    /// A threshold of zero is left out of the JSON output.
    /// </summary>
    private int threshold; [Newtonsoft.Json.JsonProperty("Threshold", Order = 14, DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)]internal int Threshold { get { return threshold; } set { threshold = value; } }
    /// <summary>
    /// Each call overwrites the group's BubbleWidth and BubbleHeight, so the group keeps the size
    /// of the last bubble added; each BubbleData holds only its value, position and validity.
    /// </summary>
    internal void AddBubble(string value, int bubbleWidth, int bubbleHeight, int top, int left, bool isValid)
    {
        BubbleData bubble = new BubbleData() { Value = value, Top = top, Left = left, IsValid = isValid };
        Bubbles.Add(bubble); BubbleWidth = bubbleWidth; BubbleHeight = bubbleHeight;
    }
    /// <summary>
    /// Unpacks the rectangle: Top comes from bounds.Top, Left from bounds.Left, and its width and
    /// height become the group's bubble size.
    /// </summary>
    internal void AddBubble(string value, Rectangle bounds, bool isValid) { AddBubble(value, bounds.Width, bounds.Height, bounds.Top, bounds.Left, isValid); }
}
