/// <summary>
/// Exposes one static integer array whose reference cannot be reassigned after type initialization.
/// </summary>
internal sealed class BitMaskTable
{
    public static readonly int[] Values;
}
