/// <summary>
/// Two steps over byte arrays: InitTable with a key and MultiplyHash with a value.
/// </summary>
internal interface IMultiplier
{
    void InitTable(byte[] key);
    void MultiplyHash(byte[] value);
}
