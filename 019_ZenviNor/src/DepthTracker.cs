/// <summary>
/// Holds one integer depth on top of NodeBase3, with plain accessors.
/// </summary>
internal sealed class DepthTracker : NodeBase3 {
  private int depth;

  public int GetDepth() {
    return depth;
  }

  public void SetDepth(int value) {
    depth = value;
  }
}
