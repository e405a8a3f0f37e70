/// <summary>
/// Stores a single nna value behind a plain getter and setter.
/// </summary>
internal sealed class TargetHolder : Element5
{
    private nna target;

    public nna GetTarget()
    {
        return target;
    }

    public void SetTarget(nna value)
    {
        target = value;
    }
}
