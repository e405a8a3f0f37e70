/// <summary>
/// Supplies a fixed name read from one resource string entry.
/// </summary>
internal sealed class NameResolver3 : LabelProvider
{
    internal override string GetName() => ResourceStrings2.GetString(-923447457);
}
