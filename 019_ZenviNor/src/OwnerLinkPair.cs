/// <summary>
/// Pairs a Brush2 state kind with a stream bundle payload through plain accessors; both stay at
/// their defaults until set.
/// </summary>
internal sealed class OwnerLinkPair : ShallowCopyable
{
    private Brush2 stateKind;

    private StreamBundle payload;

    public Brush2 GetStateKind()
    {
        return stateKind;
    }

    public void SetStateKind(Brush2 value)
    {
        stateKind = value;
    }

    public StreamBundle GetPayload()
    {
        return payload;
    }

    public void SetPayload(StreamBundle value)
    {
        payload = value;
    }
}
