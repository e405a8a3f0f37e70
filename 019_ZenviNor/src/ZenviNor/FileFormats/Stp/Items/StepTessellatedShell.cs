/*
 * Holds a tessellated shell as a list of structured tessellated items plus a link to a connected
 * face set. GetChildren hands both to traversal as a single sequence, with the list items first
 * and the link last.
 */
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Stp.Items
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StepTessellatedShell : StepTessellatedItem
    {
        private StepConnectedFaceSet topologicalLinkField;
        /// <summary>
        /// Starts as an empty list, so Items can be enumerated without first being set; the Items
        /// setter replaces this list instance with the one it is given.
        /// </summary>
        private List<StepTessellatedStructuredItem> itemsField = new List<StepTessellatedStructuredItem>();

        /// <summary>Initializes a new instance of the <see cref="T:ZenviNor.FileFormats.Stp.Items.StepTessellatedShell" /> class.</summary>
        public StepTessellatedShell()
            : base(string.Empty)
        {
        }

        /// <summary>Gets the type of the item.</summary>
        /// <value>The type of the item.</value>
        public override StepItemType ItemType => StepItemType.TessellatedShell;

        public List<StepTessellatedStructuredItem> Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        public StepConnectedFaceSet TopologicalLink
        {
            get
            {
                return this.topologicalLinkField;
            }
            set
            {
                this.topologicalLinkField = value;
            }
        }

        /// <summary>
        /// Yields each structured item in list order and then the topological link, so the link is
        /// always the last child returned.
        /// </summary>
        internal override IEnumerable<StepRepresentationItem> GetChildren()
        {
            StepTessellatedShell stepTessellatedShell = this;
            foreach (StepTessellatedStructuredItem structuredItem in stepTessellatedShell.Items)
                yield return (StepRepresentationItem)structuredItem;
            StepRepresentationItem repr = stepTessellatedShell.TopologicalLink;
            yield return (StepRepresentationItem)repr;
        }
    }
}
