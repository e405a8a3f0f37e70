/// <summary>
/// Returns a fixed name taken from the resource string table.
/// </summary>
internal sealed class TypeNameProvider3 : NamedObjectBase2
{
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923445247);
    }
}
