/// <summary>
/// Has no state or behavior beyond a public parameterless constructor.
/// </summary>
[Label]
internal sealed class PlaceholderHost
{
    public PlaceholderHost()
    {
    }
}
