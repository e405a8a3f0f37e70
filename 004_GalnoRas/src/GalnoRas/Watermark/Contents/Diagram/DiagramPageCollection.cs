/*
 * Builds a read-only list of DiagramPage wrappers over the native pages, numbered from 1 in native
 * order. Each page gets the shared content and strategy registry, plus a back-reference to this
 * collection that it uses to look up its background page. FindPage maps a native page back to its
 * wrapper, and AddMissingPages wraps native pages that were added later.
 */
namespace GalnoRas.Watermark.Contents.Diagram
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using Aspose.Diagram;
    using Common;

    /// <summary>
    /// Represents a Diagram Page List
    /// </summary>
    [ComVisible(false)]
    public class DiagramPageCollection : ReadOnlyListBase<DiagramPage>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DiagramContent content;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PageCollection nativePages;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly WatermarkStrategyRegistry<ContentKind> strategyRegistry;

        internal DiagramPageCollection(DiagramContent DiagramContent, PageCollection PageCollection, WatermarkStrategyRegistry<ContentKind> registry)
        {
            content = DiagramContent;
            nativePages = PageCollection;
            strategyRegistry = registry;
            for (int page = 0; page < PageCollection.Count; page++)
            {
                // Numbers are one-based, so index 0 becomes page 1.
                AddPage(PageCollection[page], page + 1);
            }
        }

        /// <summary>
        /// Linear search by reference equality. It returns null when no wrapper holds the given
        /// native page.
        /// </summary>
        internal DiagramPage FindPage(Page nativePage)
        {
            DiagramPage result = null;
            foreach (var page in GetItems())
            {
                if (page.GetNativePage() == nativePage)
                {
                    result = page;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Pages that already have a wrapper are skipped, so repeated calls add no duplicates. A
        /// new page is numbered by its native index plus one.
        /// </summary>
        internal void AddMissingPages()
        {
            for (int page = 0; page < nativePages.Count; page++)
                if (FindPage(nativePages[page]) == null)
                    AddPage(nativePages[page], page + 1);
        }

        private void AddPage(Page page, int pageNumber)
            => GetItems().Add(new DiagramPage(content, strategyRegistry, this, page, pageNumber));
    }
}
