/// <summary>
/// Passes its base a string looked up in StringTable by a fixed identifier.
/// </summary>
internal sealed class LocalizedError : ModuleTableBase
{
    internal LocalizedError()
        : base(StringTable.GetString(1247620517))
    {
    }
}
