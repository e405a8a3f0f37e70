/// <summary>
/// Exposes an IProcessor through Handle.
/// </summary>
internal interface IHandleProvider
{
    IProcessor Handle();
}
