/// <summary>
/// An abstract contract: subclasses answer three parameterless boolean queries, plus CanAccept for
/// a HandlerInfo.
/// </summary>
internal abstract class ValueConstraint
{
    internal abstract bool HasValue();

    internal abstract bool IsReadOnly();

    internal abstract bool IsNullable();

    internal abstract bool CanAccept(HandlerInfo p0);

    protected ValueConstraint()
    {
    }
}
