/// <summary>
/// Passes only when iUt.d, given 0.1, accepts the B()/b() Left pair and then the O()/m() pair.
/// </summary>
internal sealed class LeftAlignmentCheck : DUx {
  public LeftAlignmentCheck(GUj first, GUj second) : base(first, second) {
  }
  protected override bool DUxiFN() {
    if (iUt.d(this.B().O().Left, this.b().O().Left, 0.1)) {
      return iUt.d(this.O().O().Left, this.m().O().Left, 0.1);
    }
    return false;
  }
}
