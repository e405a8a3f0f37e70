/// <summary>
/// Holds a mutable float width and height, both zero until set.
/// </summary>
internal sealed class Dimensions2
{
  private float width;
  private float height;

  public float GetWidth() => this.width;

  public void SetWidth(float width) => this.width = width;

  public float GetHeight() => this.height;

  public void SetHeight(float height) => this.height = height;
}
