/// <summary>
/// A record attached to a parent RecordBase4 that stores a ChannelState2 handle and a 16-bit gain
/// through plain getters and setters; the constructor sets neither.
/// </summary>
internal sealed class ChannelWrapper : RecordBase4
{
    private ChannelState2 stateHandle;

    private short gain;

    internal ChannelWrapper(RecordBase4 parent)
        : base(parent)
    {
    }

    internal ChannelState2 GetStateHandle()
    {
        return stateHandle;
    }

    internal void SetStateHandle(ChannelState2 value)
    {
        stateHandle = value;
    }

    internal short GetGain()
    {
        return gain;
    }

    internal void SetGain(short value)
    {
        gain = value;
    }
}
