/// <summary>
/// Sealed class with only an empty public constructor and no fields.
/// </summary>
internal sealed class Placeholder9
{
    public Placeholder9()
    {
    }
}
