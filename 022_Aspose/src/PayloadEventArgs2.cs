/*
 * Event data carrying an arbitrary payload object and an OperationResult, both fixed at
 * construction and exposed read-only.
 */
using System;

internal sealed class PayloadEventArgs2 : EventArgs
{
    private readonly object payload;
    private readonly OperationResult sourceInfo;

    public PayloadEventArgs2(object payload, OperationResult sourceInfo)
    {
        this.payload = payload;
        this.sourceInfo = sourceInfo;
    }

    public object Payload
    {
        get
        {
            return this.payload;
        }
    }

    public OperationResult GetSourceInfo()
    {
        return this.sourceInfo;
    }
}
