/*
 * Collection of TypedBuffer elements, hidden from COM, with nothing added to its base.
 */
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed class ElementList : ElementCollectionBase<TypedBuffer>
    {
        public ElementList() { }
    }
