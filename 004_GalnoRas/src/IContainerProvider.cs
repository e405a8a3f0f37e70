/// <summary>
/// Exposes an IChangeInfo through Container.
/// </summary>
internal interface IContainerProvider
{
    IChangeInfo Container();
}
