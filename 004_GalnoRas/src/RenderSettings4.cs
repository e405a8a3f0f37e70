/*
 * A mutable holder for a visibility flag, two path builders and a path figure. Each value is read
 * by a parameterless method and set by a same-named overload, and starts as false or null until
 * set.
 */
#nullable disable

internal sealed class RenderSettings4
{
  private bool visible;
  private PathBuilder primary;
  private PathBuilder secondary;
  private PathFigure options;

  public bool Visible() => this.visible;

  public void Visible(bool value) => this.visible = value;

  public PathBuilder Primary() => this.primary;

  public void Primary(PathBuilder value) => this.primary = value;

  public PathBuilder Secondary() => this.secondary;

  public void Secondary(PathBuilder value) => this.secondary = value;

  public PathFigure Options() => this.options;

  public void Options(PathFigure value) => this.options = value;
}
