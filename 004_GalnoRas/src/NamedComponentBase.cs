/// <summary>
/// Abstract ChangeStateBase subclass whose implementers supply a name string.
/// </summary>
internal abstract class NamedComponentBase : ChangeStateBase
{
    internal abstract string GetName();
}
