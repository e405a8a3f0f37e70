/// <summary>
/// Holds one static method, Nothing, whose body is empty.
/// </summary>
internal sealed class Stubs
{
    internal static void Nothing()
    {
    }
}
