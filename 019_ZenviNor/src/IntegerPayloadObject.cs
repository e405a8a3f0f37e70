/*
 * Wraps a byte buffer tagged as an integer-payload record. Reset reads one 32-bit integer from the
 * stream and stores it as the value.
 */
using ZenviNor.Exif;

internal sealed class IntegerPayloadObject : ByteStreamReader3
{
    private int storedValue;


    public IntegerPayloadObject(byte[] data) : base(data)
    {
        SetOwner(RecordKind2.IntegerPayload);
    }


    public int GetStoredValue()
    {
        var self = this;
        return self.storedValue;
    }


    public void SetStoredValue(int value)
    {
        storedValue = value;
    }


    public override void Reset()
    {
        SetStoredValue(ReadInt32());
    }
}
