/*
 * Wraps a native hyperlink collection in a remove-only list. The constructor builds one
 * DiagramHyperlink per native hyperlink, and removing a wrapper also removes the native hyperlink
 * it holds, so both lists stay in step.
 */
namespace GalnoRas.Watermark.Contents.Diagram
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using Aspose.Diagram;
    using Common;

    /// <summary>
    /// Represent list of hyperlinks.
    /// </summary>
    [ComVisible(false)]
    public class DiagramHyperlinkCollection : RemoveOnlyListBase<DiagramHyperlink>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly HyperlinkCollection hyperlinkCollection;

        internal DiagramHyperlinkCollection(HyperlinkCollection HyperlinkCollection)
        {
            hyperlinkCollection = HyperlinkCollection;
            // Wrappers are added in native enumeration order.
            foreach (Hyperlink hyperlink in HyperlinkCollection)
                GetItems().Add(new DiagramHyperlink(hyperlink));
        }

        internal override void OnItemRemoving(DiagramHyperlink item)
        {
            hyperlinkCollection.Remove(item.GetNativeHyperlink());
        }
    }
}
