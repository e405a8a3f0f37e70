/// <summary>
/// Overrides the DictionaryRecord step run before the fields so that it calls ReadCount.
/// </summary>
internal sealed class UpdateCounter : DictionaryRecord
{
    protected override void ReadBeforeFields()
    {
        ReadCount();
    }
}
