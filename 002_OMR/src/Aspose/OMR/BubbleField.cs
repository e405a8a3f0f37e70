/*
 * Describes one answer field of bubbles for JSON output, with the size every bubble shares, a list
 * of per-bubble positions and values, and optional selection settings. The JsonProperty orders set
 * the field order in the written JSON. Bubbles are appended through AddBubble, which records each
 * position in the list and overwrites the shared width and height with the size it was given.
 */
using System.Collections.Generic;
using System.Drawing;
using Aspose.OMR.OMRFile;
using Newtonsoft.Json;
namespace Aspose.OMR
{
    sealed class BubbleField : Aspose.OMR.OMRFile.OmrElement
    {
        int bubbleHeight;
        int bubbleWidth;
        /// <summary>
        /// Set to an empty list by the constructor, so AddBubble can append without a null check.
        /// </summary>
        System.Collections.Generic.List<BubbleData> bubbles;
        bool? multiselect;
        int threshold;
        string type = StringResolver.Lookup(-1098472203);
        internal BubbleField()
        {
            Bubbles = new System.Collections.Generic.List<BubbleData>();
        }
        [Newtonsoft.Json.JsonProperty("Type", Order = 1)]
        internal override string Type
        {
            get
            {

                return type;
            }

            set
            {

                type = value;
            }
        }

        [Newtonsoft.Json.JsonProperty("BubbleHeight", Order = 9)]
        internal int BubbleHeight
        {
            get
            {
                return bubbleHeight;
            }

            set
            {
                bubbleHeight = value;
            }
        }

        [Newtonsoft.Json.JsonProperty("BubbleWidth", Order = 10)]
        internal int BubbleWidth
        {
            get
            {
                return bubbleWidth;
            }

            set
            {
                bubbleWidth = value;
            }
        }

        [Newtonsoft.Json.JsonProperty("Bubbles", Order = 11)]
        internal System.Collections.Generic.List<BubbleData> Bubbles
        {
            get
            {
                return bubbles;
            }

            set
            {
                bubbles = value;
            }
        }

        /// <summary>
        /// DefaultValueHandling.Ignore leaves out a null value, so the property is written only
        /// once it has been set to true or false.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Multiselect", Order = 12, DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)]
        internal bool? Multiselect
        {
            get
            {
                return multiselect;
            }

            set
            {
                multiselect = value;
            }
        }

        [Newtonsoft.Json.JsonProperty("Threshold", Order = 12)]
        internal int Threshold
        {
            get
            {
                return threshold;
            }

            set
            {
                threshold = value;
            }
        }

        /// <summary>
        /// Unpacks the rectangle into the same width, height, top and left order that the other
        /// overload expects.
        /// </summary>
        internal void AddBubble(string value, System.Drawing.Rectangle area, bool isValid)
        {
            AddBubble(value, area.Width, area.Height, area.Top, area.Left, isValid);
        }

        internal void AddBubble(string value, int width, int height, int top, int left, bool isValid)
        {
            // Only the position, value and validity are stored per bubble; the size goes to the
            // field instead.
            BubbleData bubble = new BubbleData()
            {
                Value = value
                    , Top = top
                    , Left = left
                    , IsValid = isValid
            }
                ;
            Bubbles.Add(bubble);
            // Each call replaces the shared size, so the last bubble added wins: adding a 20×15
            // bubble and then a 22×16 one leaves 22×16 for the whole field.
            BubbleWidth = width;
            BubbleHeight = height;
        }
    }

}
