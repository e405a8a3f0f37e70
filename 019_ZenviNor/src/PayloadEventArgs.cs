/*
 * Event arguments carrying one ChunkDescriptor, fixed at construction because only the constructor
 * calls the private setter.
 */
using System;

[StringValue]
internal sealed class PayloadEventArgs : EventArgs
{
    private ChunkDescriptor payload;

    public PayloadEventArgs(ChunkDescriptor value)
    {
        SetPayload(value);
    }

    public ChunkDescriptor GetPayload()
    {
        return payload;
    }

    private void SetPayload(ChunkDescriptor value)
    {
        payload = value;
    }
}
