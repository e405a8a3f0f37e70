/// <summary>
/// Holds a point, an AffineMatrix and a ContextHolder14 behind get/set pairs; the constructor
/// starts them as a new matrix, PointD2.Empty and a new holder.
/// </summary>
internal sealed class ComponentSet3
{
  private PointD2 mode;
  private AffineMatrix config;
  private ContextHolder14 provider;

  public ComponentSet3()
  {
    this.SetConfig(new AffineMatrix());
    this.mode = PointD2.Empty;
    this.SetProvider(new ContextHolder14());
  }

  public PointD2 GetMode() => this.mode;

  public void SetMode(PointD2 value) => this.mode = value;

  public AffineMatrix GetConfig() => this.config;

  public void SetConfig(AffineMatrix value) => this.config = value;

  internal ContextHolder14 GetProvider() => this.provider;

  internal void SetProvider(ContextHolder14 value) => this.provider = value;
}
