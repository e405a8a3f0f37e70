/// <summary>
/// The private constructor leaves the static field, set at type initialisation, as the only
/// instance.
/// </summary>
internal sealed class SharedInstanceHolder
{
    private SharedInstanceHolder()
    {
    }
    private static SharedInstanceHolder instance = new SharedInstanceHolder();
}
