/// <summary>
/// Holds one shared DefaultLayoutOptions instance, created at type initialization.
/// </summary>
internal sealed class Defaults2
{
    public Defaults2()
    {
    }

    public static readonly DefaultLayoutOptions Default = new DefaultLayoutOptions();
}
