/*
 * Holds a descriptor's flags, name and frame headers. Both header arrays start empty instead of
 * null, so they can be enumerated at once.
 */
using System;

internal sealed class DescriptorState : ByteProvider
{
    private byte flags;

    private FrameHeader header;

    private string name;

    private FrameHeader lastHeader;

    private FrameHeader[] headers = Array.Empty<FrameHeader>();

    private FrameHeader[] pendingHeaders = Array.Empty<FrameHeader>();

    public DescriptorState()
    {
    }
}
