/// <summary>
/// Returns a fixed name looked up in the resource string table.
/// </summary>
internal sealed class DefaultName : LabelProvider
{
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923447444);
    }
}
