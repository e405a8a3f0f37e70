/*
 * Event arguments that carry one ResourceBase payload, set once in the constructor and read-only
 * afterward.
 */
using System;

[Tag]
internal sealed class PayloadEventArgs : EventArgs
{
    ResourceBase Payload;

    public PayloadEventArgs(ResourceBase payload)
    {
        SetPayload(payload);
    }

    public ResourceBase GetPayload()
    {
        return Payload;
    }

    void SetPayload(ResourceBase payload)
    {
        Payload = payload;
    }
}
