/// <summary>
/// Record that holds one EntryKind3 payload through a getter and a setter.
/// </summary>
internal sealed class PayloadHolder3 : RecordBase3
{
    private EntryKind3 payload;
    internal EntryKind3 GetPayload()
    {
        return payload;
    }
    internal void SetPayload(EntryKind3 value)
    {
        payload = value;
    }
}
