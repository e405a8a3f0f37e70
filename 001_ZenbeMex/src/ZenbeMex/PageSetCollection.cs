/*
 * Read-only enumerable view over the items of a PageSet. Count and enumeration both filter items
 * with the save context's yft() value, and items are produced by a wlk enumerator that also
 * receives the context and layout options.
 */
using ZenbeMex.Saving;

namespace ZenbeMex
{
    internal sealed class PageSetCollection : System.Collections.Generic.IEnumerable<LayoutItem2>, System.Collections.Generic.IReadOnlyCollection<LayoutItem2>, System.Collections.IEnumerable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ItemCollectionBase items;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ZenbeMex.SaveContext context;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ZenbeMex.LayoutOptions2 options;
        public PageSetCollection(ZenbeMex.Saving.PageSet pageSet, ZenbeMex.SaveContext context, ZenbeMex.LayoutOptions2 options)
        {
            // All three arguments are checked through ArgumentGuard.byjl before any field is set.
            ZenbeMex.ArgumentGuard.byjl(pageSet, ZenbeMex.StringTable.cgza(1247795818));
            ZenbeMex.ArgumentGuard.byjl(context, ZenbeMex.StringTable.cgza(1247795812));
            ZenbeMex.ArgumentGuard.byjl(options, ZenbeMex.StringTable.cgza(1247795791));
            this.items = pageSet.figp();
            this.context = context;
            this.options = options;
        }
        public int Count
        {
            get
            {
                // Recomputed by CountItems on every access; this class stores no count.
                return this.items.CountItems(this.context.yft());
            }
        }
        public System.Collections.Generic.IEnumerator<ZenbeMex.LayoutItem2> GetEnumerator()
        {
            return new ZenbeMex.wlk(this.items.EnumerateItems(this.context.yft()), this.context, this.options);
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator is the same wlk instance.
            return this.GetEnumerator();
        }
    }
}
