/// <summary>
/// Maps every index to the single TextFormat given at construction, with local index always 0.
/// </summary>
[Tag]
internal sealed class SingleFrameProvider : RunLengthIndex
{
  private TextFormat page;

  public SingleFrameProvider(TextFormat page)
  {
    this.page = page;
  }

  public override TextFormat GetItemForIndex(int index)
  {
    return page;
  }

  public override int GetLocalIndex(int index)
  {
    return 0;
  }
}
