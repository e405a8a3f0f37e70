/// <summary>
/// Keeps an int count that ResetState reloads from the base reader's ReadInt32; HasCount treats
/// zero as no count.
/// </summary>
[TagAttribute]
internal sealed class CountedRecord : BinaryBufferReader
{
    private int count;

    public CountedRecord(byte[] data) : base(data)
    {
        SetOwner(ParameterKind.Count);
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public bool HasCount()
    {
        return count != 0;
    }

    public override void ResetState()
    {
        SetCount(ReadInt32());
    }
}
