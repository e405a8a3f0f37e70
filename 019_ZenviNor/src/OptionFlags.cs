/// <summary>
/// Holds two independent flags: hidden, which defaults to false, and visible, which defaults to
/// true.
/// </summary>
internal sealed class OptionFlags
{
  private bool hidden;
  private bool visible = true;

  public bool GetHidden() => this.hidden;

  public void SetHidden(bool value) => this.hidden = value;

  public bool GetVisible() => this.visible;

  public void SetVisible(bool value) => this.visible = value;
}
