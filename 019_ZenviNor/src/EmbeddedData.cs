/// <summary>
/// Exposes one static read-only byte array, shared by every caller, through GetData.
/// </summary>
internal sealed class EmbeddedData
{
    private static readonly byte[] data;

    public static byte[] GetData()
    {
        return data;
    }
}
