/// <summary>
/// Returns the root IAcceptor through one parameterless method.
/// </summary>
internal interface IRootProvider
{
    IAcceptor GetRoot();
}
