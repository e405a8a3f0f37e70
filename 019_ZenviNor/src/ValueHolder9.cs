/// <summary>
/// Holds a CodeKind target and a short index, each read and written only through its paired
/// accessors, without validation.
/// </summary>
internal sealed class ValueHolder9 : ShapeRecord5
{
    private CodeKind _target;
    private short _index;

    internal CodeKind GetTarget()
    {
        return _target;
    }

    internal void SetTarget(CodeKind target)
    {
        _target = target;
    }

    internal short GetIndex()
    {
        return _index;
    }

    internal void SetIndex(short index)
    {
        _index = index;
    }
}
