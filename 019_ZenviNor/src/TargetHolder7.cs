/// <summary>
/// An ArrayHolderBase that carries one oae value through a getter and a setter.
/// </summary>
internal sealed class TargetHolder7 : ArrayHolderBase
{
    private oae _target;

    public oae GetTarget()
    {
        return _target;
    }

    public void SetTarget(oae target)
    {
        _target = target;
    }
}
