/// <summary>
/// Abstract base holding a FrameRenderer, which is disabled on attach; subclasses compute a span
/// and an offset from four integer edges.
/// </summary>
internal abstract class RenderSourceBase
{
  private FrameRenderer source;


  public void AttachSource(FrameRenderer header)
  {
    this.source = header;
    this.source.SetEnabled(false);
  }

  public FrameRenderer GetSource()
  {
    return this.source;
  }

  public abstract int ComputeSpan(
    int l,
    int r,
    int t,
    int b);

  public abstract int ComputeOffset(
    int l,
    int r,
    int t,
    int b);
}
