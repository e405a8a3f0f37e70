/// <summary>
/// Stateless sealed class with the Label attribute and an empty constructor.
/// </summary>
[Label]
internal sealed class MarkerHolder
{
    public MarkerHolder()
    {
    }
}
