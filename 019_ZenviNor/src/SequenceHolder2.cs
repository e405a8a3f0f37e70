/// <summary>
/// NodeBase3 subclass carrying one integer sequence value, which is zero until SetSequence assigns
/// it.
/// </summary>
internal sealed class SequenceHolder2 : NodeBase3
{
    private int sequence;

    public int GetSequence()
    {
        return sequence;
    }

    public void SetSequence(int value)
    {
        sequence = value;
    }
}
