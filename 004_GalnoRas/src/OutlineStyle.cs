/// <summary>
/// Stores an outline's thickness, opacity and System.Drawing color; each value has a get method and
/// a set method, and the setters store values without range checks.
/// </summary>
internal sealed class OutlineStyle
{
  private float thickness;
  private float opacity;
  private System.Drawing.Color color;

  public float Thickness()
  {
    return this.thickness;
  }

  public void Thickness(float a)
  {
    this.thickness = a;
  }

  public float Opacity()
  {
    return this.opacity;
  }

  public void Opacity(float a)
  {
    this.opacity = a;
  }

  public System.Drawing.Color GetColor()
  {
    return this.color;
  }

  public void Color(System.Drawing.Color a)
  {
    this.color = a;
  }
}
