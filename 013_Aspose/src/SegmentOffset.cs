/*
 * Holds a 16-bit offset next to the state passed to the base constructor, with a getter and setter
 * pair.
 */
using System;

internal sealed class SegmentOffset : StateBase
{
    private UInt16 offset;
    internal SegmentOffset(StateBase state)
        : base(state)
    {
    }
    internal UInt16 Offset()
    {
        return this.offset;
    }
    internal void Offset(UInt16 value)
    {
        this.offset = value;
    }
}
