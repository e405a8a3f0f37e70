/// <summary>
/// Adds a payload and a short mode to a RecordBase4 built from a prototype.
/// </summary>
internal sealed class SlotState : RecordBase4
{
    private Payload dui;

    private short v;

    internal SlotState(RecordBase4 prototype)
        : base(prototype)
    {
    }

    internal Payload GetPayload()
    {
        return dui;
    }

    internal void SetPayload(Payload payload)
    {
        dui = payload;
    }

    internal short GetMode()
    {
        return v;
    }

    internal void SetMode(short mode)
    {
        v = mode;
    }
}
