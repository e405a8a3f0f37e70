/*
 * Describes a group of template elements for JSON output, with flags for horizontal and vertical
 * alignment and an orientation. Callers build the group by appending child elements, either a new
 * named BubbleGroup created here or one they already hold. The JsonProperty orders fix where each
 * property appears in the written JSON.
 */
using System.Collections.Generic;
using System.Linq;
using Aspose.OMR.Generation;
using Aspose.OMR.OMRFile;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace Aspose.OMR
{
    sealed class ElementGroup : Aspose.OMR.OMRFile.OmrElement
    {
        bool alignedHorizontally;
        bool alignedVertically;
        /// <summary>
        /// Set to an empty list by the constructor, so both Add methods can append at once.
        /// </summary>
        System.Collections.Generic.List<Aspose.OMR.OMRFile.OmrElement> elements;
        Aspose.OMR.Generation.Orientation orientation;
        string type = StringResolver.Lookup(-1098470796);
        internal ElementGroup()
        {
            Elements = new System.Collections.Generic.List<Aspose.OMR.OMRFile.OmrElement>();
        }
        [Newtonsoft.Json.JsonProperty("AlignedHorizontally", Order = 7)]
        internal bool AlignedHorizontally
        {
            get
            {
                return alignedHorizontally;
            }

            set
            {
                alignedHorizontally = value;
            }
        }

        [Newtonsoft.Json.JsonProperty("AlignedVertically", Order = 8)]
        internal bool AlignedVertically
        {
            get
            {
                return alignedVertically;
            }

            set
            {
                alignedVertically = value;
            }
        }

        [Newtonsoft.Json.JsonProperty("Elements", Order = 9)]
        internal System.Collections.Generic.List<Aspose.OMR.OMRFile.OmrElement> Elements
        {
            get
            {
                return elements;
            }

            set
            {
                elements = value;
            }
        }

        [Newtonsoft.Json.JsonProperty("Orientation", Order = 10)]
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        internal Aspose.OMR.Generation.Orientation Orientation
        {
            get
            {
                return orientation;
            }

            set
            {
                orientation = value;
            }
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

        /// <summary>
        /// The BubbleGroup constructor takes top, left, width, height, which is a different order
        /// from this method's own parameters.
        /// </summary>
        internal BubbleGroup AddNamedElement(string name, int width, int height, int top, int left)
        {
            BubbleGroup group = new BubbleGroup(top, left, width, height);
            group.Name = name;
            Elements.Add(group);
            // The new group is returned so the caller can fill it after it is already part of
            // Elements.
            return group;
        }

        internal void AddElement(BubbleGroup element)
        {
            Elements.Add(element);
        }
    }
}
