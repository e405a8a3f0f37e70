/*
 * Keeps one WordProcessingShape wrapper per native shape node of a section and supports removal
 * only. LoadShapes compares native references so that repeated calls add wrappers just for nodes
 * not yet wrapped. Removing a wrapper also removes its node from the native collection, and then
 * its parent paragraph if that paragraph is left with no children.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using GalnoRas.Watermark.Common;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    public class WordProcessingShapeCollection :
        RemoveOnlyListBase<WordProcessingShape>
    {
        private readonly NodeCollection shapes;
        private readonly WordProcessingSection section;

        internal WordProcessingShapeCollection(NodeCollection shapes, WordProcessingSection section)
        {
            this.section = section;
            this.shapes = shapes;
            this.LoadShapes();
        }

        internal void LoadShapes()
        {
            Shape shape = null;

            foreach (Shape s in this.shapes)
            {
                shape = s;
                bool found = false;

                // Linear search over the existing wrappers, so a reload costs one pass per native
                // shape.
                foreach (var icollected in this.GetItems())
                {
                    if (icollected.GetNativeShape() == shape)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    this.GetItems().Add(new WordProcessingShape(shape, this.section));
                }
            }
        }

        internal override void OnItemRemoving(WordProcessingShape item)
        {
            // The parent paragraph is captured before removal, while the shape is still attached
            // to it.
            var paragraph = item.GetNativeShape().ParentParagraph;
            this.shapes.Remove(item.GetNativeShape());

            if (paragraph != null)
            {
                // The paragraph is removed through the same node collection only when removing the
                // shape left it empty.
                if (!paragraph.HasChildNodes)
                {
                    this.shapes.Remove(paragraph);
                }
            }
        }
    }
}
