/// <summary>
/// A state node attached to a parent state that carries a payload and a short tag, both set and
/// read through plain accessors.
/// </summary>
internal sealed class PayloadNode : StateBase
{
    private Payload payload;

    private short tag;

    internal PayloadNode(StateBase parent) : base(parent)
    {
    }

    internal Payload GetPayload()
    {
        return this.payload;
    }

    internal void SetPayload(Payload value)
    {
        this.payload = value;
    }

    internal short GetTag()
    {
        return tag;
    }

    internal void SetTag(short value)
    {
        tag = value;
    }
}
