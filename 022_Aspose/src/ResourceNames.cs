/// <summary>
/// Returns one name from StringTable.DecodeString, decoding it again on every GetDefaultName call.
/// </summary>
internal sealed class ResourceNames
{
    internal ResourceNames()
    {
    }

    public static string GetDefaultName(   )
    {
        return StringTable.DecodeString( 2109496503 );
    }
}
