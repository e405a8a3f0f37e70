/// <summary>
/// Holds an RGB color together with a color model, an optional fill pattern and an enabled flag.
/// The constructors store only components that are within range and leave the others at zero. Clone
/// deep-copies the pattern. Equals requires the same model, then compares pattern identity for the
/// Line model and the components plus the flag for every other model.
/// </summary>
internal sealed class Color5
{
  private float red;
  private float green;
  private float blue;
  private ColorModel3 kind;
  private Transform4 fillPattern;
  private bool isEnabled;

  public Color5()
  {
    this.Initialize();
  }

  /// <summary>
  /// Each component outside 0 to 255 is skipped and stays 0; e.g. (300, 10, -2) gives red 0, green
  /// 10, blue 0.
  /// </summary>
  public Color5(short red, short green, short blue)
  {
    this.Initialize();
    if ((int) red > -1 && (int) red < 256)
      this.red = (float) red;
    if ((int) green > -1 && (int) green < 256)
      this.green = (float) green;
    if ((int) blue <= -1 || (int) blue >= 256)
      return;
    this.blue = (float) blue;
  }

  public Color5(int red, int green, int blue)
  {
    this.Initialize();
    if (red > -1 && red < 256)
      this.red = (float) red;
    if (green > -1 && green < 256)
      this.green = (float) green;
    if (blue <= -1 || blue >= 256)
      return;
    this.blue = (float) blue;
  }

  /// <summary>
  /// The float bounds are exclusive at -1 and 256, so values such as -0.5 or 255.9 are kept.
  /// </summary>
  public Color5(float red, float green, float blue)
  {
    this.Initialize();
    if ((double) red > -1.0 && (double) red < 256.0)
      this.red = red;
    if ((double) green > -1.0 && (double) green < 256.0)
      this.green = green;
    if ((double) blue <= -1.0 || (double) blue >= 256.0)
      return;
    this.blue = blue;
  }

  /// <summary>
  /// Only the model needs setting here: the components start at 0, the pattern at null and the flag
  /// at false.
  /// </summary>
  private void Initialize()
  {
    this.kind = ColorModel3.Undefined;
  }

  public float GetRed()
  {
    return this.red;
  }

  public void SetRed(float value)
  {
    this.red = value;
  }

  public float GetGreen()
  {
    return this.green;
  }

  public void SetGreen(float value)
  {
    this.green = value;
  }

  public float GetBlue()
  {
    return this.blue;
  }

  public void SetBlue(float value)
  {
    this.blue = value;
  }

  public ColorModel3 GetKind()
  {
    return this.kind;
  }

  public void SetKind(ColorModel3 value)
  {
    this.kind = value;
  }

  public Transform4 GetFillPattern()
  {
    return this.fillPattern;
  }

  public void SetFillPattern(Transform4 value)
  {
    this.fillPattern = value;
  }

  public bool GetIsEnabled()
  {
    return this.isEnabled;
  }

  public void SetIsEnabled(bool value)
  {
    this.isEnabled = value;
  }

  public object Clone()
  {
    // The copy goes through the range-checking constructor, so a component set above 255 through a
    // setter comes back as 0 in the clone.
    Color5 color = new Color5(this.red, this.green, this.blue);
    color.SetKind(this.kind);
    color.isEnabled = this.isEnabled;
    if (this.fillPattern != null)
      color.SetFillPattern((Transform4) this.fillPattern.Clone());
    return (object) color;
  }

  public override bool Equals(object colorObj)
  {
    Color5 color = colorObj as Color5;
    if (color == null)
      return false;
    if (this.kind.Equals((object) color.GetKind()))
    {
      // For the Line model only the fill pattern reference decides equality, and the components
      // and flag are ignored; for every other model the pattern is ignored.
      if (this.kind.Equals((object) ColorModel3.Line))
      {
        if ((object) this.fillPattern == (object) color.GetFillPattern())
          return true;
      }
      else if ((double) this.red == (double) color.GetRed() && (double) this.green == (double) color.GetGreen() && (double) this.blue == (double) color.GetBlue() && this.isEnabled == color.isEnabled)
        return true;
    }
    return false;
  }

  public override int GetHashCode()
  {
    return base.GetHashCode();
  }
}
