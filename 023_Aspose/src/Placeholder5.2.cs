/// <summary>
/// Has only an empty public constructor and holds no state.
/// </summary>
internal sealed class Placeholder5
{
    public Placeholder5()
    {
    }
}
