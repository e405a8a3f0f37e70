/// <summary>
/// Reads a count as its only leading field instead of the base fields.
/// </summary>
internal sealed class StorageFlagHandler : XRecordObject
{
    protected override void ReadLeadingFields()
    {
        ReadCount();
    }
}
