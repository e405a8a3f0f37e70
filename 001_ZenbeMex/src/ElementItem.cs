/*
 * Typed collection of LayoutNode7 items created with an initial capacity. ComVisible(false) keeps
 * it hidden from COM.
 */
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed class ElementItem : CollectionBase<LayoutNode7>
{
    internal ElementItem(int capacity) : base(capacity)
    {
    }
}
