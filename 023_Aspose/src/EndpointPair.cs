/*
 * Immutable holder of a flag and two ByteSegment references. The constructor rejects a null first
 * segment, then a null second one, each with an ArgumentNullException whose name comes from
 * ResourceStrings. The getters return the stored references unchanged.
 */
using System;

internal sealed class EndpointPair
{
    private readonly bool enabled;
    private readonly ByteSegment first;
    private readonly ByteSegment second;
    public EndpointPair(bool isEnabled, ByteSegment firstSegment, ByteSegment secondSegment)
    {
        if (firstSegment == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405737883));
        }
        if (secondSegment == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405737865));
        }
        enabled = isEnabled;
        first = firstSegment;
        this.second = secondSegment;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public ByteSegment GetFirst()
    {
        return first;
    }

    public ByteSegment GetSecond()
    {
        return this.second;
    }
}
