/// <summary>
/// No state or behaviour; only an explicit public parameterless constructor.
/// </summary>
internal sealed class DelegateHost
{
    public DelegateHost()
    {
    }
}
