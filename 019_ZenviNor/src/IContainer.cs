/// <summary>
/// Describable item that exposes its contents as graphics settings.
/// </summary>
internal interface IContainer : IDescribable2
{
    IGraphicsSettings GetContents();

}
