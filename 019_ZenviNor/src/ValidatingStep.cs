/// <summary>
/// After the dictionary fields, reads one bit and does not use it.
/// </summary>
internal class ValidatingStep : DictionaryRecord
{
    protected override void ReadAfterFields()
    {
        ReadBit();
    }
}
