internal sealed class ColorFill : BitmapMask
{
  internal bool UseWhite;

  public ColorFill()
    : base(EntityColor.Foreground)
  {
    this.InvertMask = true;
  }

  /// <summary>
  /// Uses the background colour base. When background is true, GetColor gives white whatever
  /// FillColor holds.
  /// </summary>
  public ColorFill(bool background)
    : base(EntityColor.Background)
  {
    this.UseWhite = background;
    this.InvertMask = true;
  }

  /// <summary>
  /// A fresh colour is returned each time (white, black, or a clone of FillColor), so setting its
  /// enabled flag never changes FillColor.
  /// </summary>
  public override Color5 GetColor()
  {
    Color5 color;
    if (this.UseWhite)
      color = new Color5(byte.MaxValue, byte.MaxValue, byte.MaxValue);
    else if (this.FillColor == null)
      color = new Color5((byte) 0, (byte) 0, (byte) 0);
    else
      color = (Color5) this.FillColor.Clone();
    color.SetIsEnabled(this.IsVisible);
    return color;
  }
}
