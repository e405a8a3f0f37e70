/*
 * Wraps a RecordBase4 through the base constructor and adds a 16-bit index, which is 0 until set.
 */
using System;

internal sealed class OrderedWrapper : RecordBase4
{
    private ushort index;

    internal OrderedWrapper(RecordBase4 value) : base(value) { }

    internal ushort Index() => index;
    internal void Index(ushort value) => index = value;
}
