/*
 * Mutable holder for a label plus unsigned offset, length and flags values.
 */
using System;
internal sealed class HeaderRecord4
{
    public string Label;
    public uint Offset;
    public uint Length;
    public uint Flags;
    public HeaderRecord4()
    {
    }
}
