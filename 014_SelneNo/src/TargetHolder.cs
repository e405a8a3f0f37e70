/// <summary>
/// Holds one ObjectPair reference, which stays null until SetTarget stores a value.
/// </summary>
[Label]
internal class TargetHolder
{
    private ObjectPair target;

    public TargetHolder()
    {
    }

    public ObjectPair GetTarget()
    {
        return target;
    }

    public void SetTarget(ObjectPair value)
    {
        target = value;
    }
}
