/// <summary>
/// Owner data here is a single bit, which is read and discarded.
/// </summary>
internal class ValidationRecord : DictionaryDefaultsUpdater
{
    protected override void OnReadOwnerData()
    {
        ReadBit();
    }
}
