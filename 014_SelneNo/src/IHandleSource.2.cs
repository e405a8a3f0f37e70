/// <summary>
/// Exposes one INodeLink through a parameterless getter.
/// </summary>
internal interface IHandleSource
{
    INodeLink GetHandle();
}
