/// <summary>
/// A sealed class holding nothing but an empty public constructor.
/// </summary>
internal sealed class DecodeTable
{
    public DecodeTable()
    {
    }
}
