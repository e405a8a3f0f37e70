/// <summary>
/// Three string-table entries, looked up once during type initialization.
/// </summary>
internal static class StringKeys
{
    internal static readonly string FirstKey = StringTable.cgza(1246228626);
    internal static readonly string SecondKey = StringTable.cgza(1246228607);
    internal static readonly string ThirdKey = StringTable.cgza(1246228571);
}
