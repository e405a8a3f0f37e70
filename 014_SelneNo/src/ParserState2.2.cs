/*
 * Mutable holder of public parser fields with no behavior of its own. Buffers starts as a two-slot
 * array whose entries stay null until assigned.
 */
using System;

internal sealed class ParserState2
{
    public int Index;
    public int Offset;
    public FrameInfo3 Handle;
    public int Flags;
    public int Mode;
    public int Count;
    public ImageDataInfo Source;
    public int Step;
    public int Scale;
    public int Limit;
    public int Origin;
    public int Length;
    public int Stride;
    public int Tag;
    public int Capacity;
    public int Version;

    public ChannelBuffer[] Buffers = new ChannelBuffer[2];
}
