/// <summary>
/// Holds two integers read from a byte buffer and tags itself with an owner record type when it is
/// built.
/// </summary>
[Label]
internal sealed class CadHeaderRecord2 : BinaryBufferReader
{
    private int firstValue;

    private int secondValue;

    public CadHeaderRecord2(byte[] data): base(data)
    {
        SetOwner(BinaryRecordType.DXF_UNASSEMBLED_ENTITY);
    }

    public int GetFirstValue()
    {
        return firstValue;
    }

    public void SetFirstValue(int value)
    {
        firstValue = value;
    }
    public int GetSecondValue()
    {
        return secondValue;
    }

    public void SetSecondValue(int value)
    {
        secondValue = value;
    }

    /// <summary>
    /// The reads run in sequence from the buffer, so swapping these two calls swaps the stored
    /// values.
    /// </summary>
    public override void Initialize()
    {
        SetFirstValue(ReadInt32());
        SetSecondValue(ReadInt32());
    }
}
