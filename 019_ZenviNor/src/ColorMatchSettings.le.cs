/// <summary>
/// Pairs a FloatPoint owner with a Transform2 handler, both fixed by the constructor because their
/// setters are private. A null handler throws ArgumentNullException before anything is stored; the
/// owner isn't checked.
/// </summary>
internal sealed class ContextHolder5
{
    private FloatPoint _owner;
    private Transform2 _handler;

    public ContextHolder5(FloatPoint owner, Transform2 handler)
    {
        if (handler == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923678519));
        }

        SetOwner(owner);
        SetHandler(handler);
    }

    public FloatPoint GetOwner()
    {
        return _owner;
    }

    private void SetOwner(FloatPoint value)
    {
        _owner = value;
    }

    public Transform2 GetHandler()
    {
        return _handler;
    }

    private void SetHandler(Transform2 value)
    {
        _handler = value;
    }
}
