/// <summary>
/// A stateless IPageRenderer whose RenderPage does nothing; the private constructor makes Instance
/// the only object of this type.
/// </summary>
internal sealed class NullPageHandler : IPageRenderer
{
    public static readonly NullPageHandler Instance = new NullPageHandler();

    private NullPageHandler()
    {
    }

    public void RenderPage(
      int pageNumber,
      GalnoRas.Viewer.Interfaces.IPageStreamFactory pageStreamFactory,
      GalnoRas.Viewer.Logging.ILogger logger)
    {
    }
}
