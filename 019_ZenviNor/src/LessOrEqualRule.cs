  /// <summary>
  /// Matches when the resolved threshold is at most the X value of the options' view size.
  /// </summary>
  internal sealed class LessOrEqualRule : ZeroValueMatcher
  {
    public override bool Matches(RenderOptions4 a)
    {
      float threshold = GetResolved().bncl();
      PixelPoint viewSize = a.GetViewSize();
      return threshold <= viewSize.GetX();
    }
  }
