/// <summary>
/// Holds an ImageHeader3 array behind a getter and setter, storing whichever reference it is given.
/// </summary>
internal sealed class Codestream
{
  private ImageHeader3[] items;

  public Codestream()
  {
  }

  public ImageHeader3[] GetItems()
  {
    return items;
  }

  public void SetItems(ImageHeader3[] value)
  {
    items = value;
  }
}
