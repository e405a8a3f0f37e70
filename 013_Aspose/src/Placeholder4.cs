/// <summary>
/// An empty sealed class that only carries MarkerAttribute3.
/// </summary>
[MarkerAttribute3]
internal sealed class Placeholder4
{
    public Placeholder4()
    {
    }
}
