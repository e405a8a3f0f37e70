/// <summary>
/// Holds one ServiceList reference, which is null until SetTarget is called.
/// </summary>
internal sealed class TargetHolder2
{
    private ServiceList target;

    public void SetTarget(ServiceList value)
    {
        this.target = value;
    }

    public ServiceList GetTarget()
    {
        return this.target;
    }
}
