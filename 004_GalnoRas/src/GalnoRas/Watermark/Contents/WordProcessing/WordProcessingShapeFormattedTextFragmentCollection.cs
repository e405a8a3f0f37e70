/*
 * Exposes the runs inside a non-WordArt shape as formatted text fragments, one per Run found when
 * the collection is built. Removing a fragment removes its run from the native node collection.
 * CreateFragment builds a new run and inserts it among those nodes, refusing to work if the
 * fragment count and run count have drifted apart. GetText reads the text from the shape directly,
 * not from the fragments.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Contents.WordProcessing
{
    public class WordProcessingShapeFormattedTextFragmentCollection : WordProcessingFormattedTextFragmentCollection
    {
        private readonly NodeCollection children;
        private readonly Shape shape;

        internal WordProcessingShapeFormattedTextFragmentCollection(Shape shape)
            : base(FormattedTextFragmentCollectionType.UnlimitedFragments)
        {
            this.shape = shape;
            this.children = shape.GetChildNodes(NodeType.Run, true);
            for (int i = 0; i < this.children.Count; ++i)
            {
                var run = (Run)this.children[i];

                this.GetItems().Add((FormattedTextFragment)new WordProcessingTextFormattedTextFragment(run));
            }
        }

        internal override string GetText()
        {
            return this.shape.GetText();
        }

        internal override void OnItemRemoving(FormattedTextFragment fragment)
        {
            // Assumes every fragment here wraps a run, as those created by this class do.
            this.children.Remove(((WordProcessingTextFormattedTextFragment)fragment).GetRun());
        }

        internal override FormattedTextFragment CreateFragment(int index, string text, Font font, Color foregroundColor, Color backgroundColor)
        {
            // Fragments and runs must stay one-to-one so an index means the same position in both;
            // otherwise a collection-modified error is thrown.
            if (this.Count != this.children.Count)
            {
                ArgumentGuard2.ThrowCollectionModified();
            }

            var run = base.CreateRun(this.shape.Document, text, font, foregroundColor, backgroundColor);
            // The new run goes after the run at index - 1. For example, index 2 gives childIndex
            // 1, so it follows the second run and becomes fragment 2.
            var childIndex = index - 1;
            if (childIndex >= 0 && childIndex < this.children.Count)
            {
                this.children[childIndex].ParentNode.InsertAfter(run, this.children[childIndex]);
            }
            else
            {
                // Index 0, or any index whose index - 1 is outside the run list, puts the run at
                // the front of the first paragraph, creating that paragraph if the shape has none.
                if (this.shape.FirstParagraph == null)
                {
                    this.shape.AppendChild(new Paragraph(this.shape.Document));
                }

                this.shape.FirstParagraph.PrependChild(run);
            }

            return new WordProcessingTextFormattedTextFragment(run);
        }
    }
}
