  /// <summary>
  /// Matches when the resolved threshold is at least the X value of the options' size.
  /// </summary>
  internal sealed class GreaterOrEqualRule : ZeroWidthShape
  {
    public override bool Matches(RenderOptions4 a)
    {
      float threshold = GetResolved().bncl();
      PixelPoint size = a.GetSize();
      return threshold >= size.GetX();
    }
  }
