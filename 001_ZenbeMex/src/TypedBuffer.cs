/*
 * A collection of Anchor2 elements, created with an initial capacity.
 */
using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed class TypedBuffer : ElementCollectionBase<Anchor2>
{
    internal TypedBuffer(int capacity) : base(capacity)
    {
    }
}
