/// <summary>
/// Creates one DiagnosticLogger2 at construction and returns that same instance from GetLogger.
/// </summary>
internal sealed class ResourceHolder : IPrimaryEngine
{
  private DiagnosticLogger2 logger;

  public ResourceHolder()
  {
    this.logger = new DiagnosticLogger2();
  }

  public ILogger GetLogger()
  {
    return this.logger;
  }
}
