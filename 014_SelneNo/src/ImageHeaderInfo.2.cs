/// <summary>
/// Stores a width, a height and four ushort color-channel masks as plain fields that start at zero.
/// Each getter returns the stored value and each setter overwrites it with no range check, so
/// negative sizes or overlapping masks are kept as given.
/// </summary>
internal sealed class ImageHeaderInfo : ValueHolder5
{
  private int width;
  private int height;
  private ushort redMask;
  private ushort greenMask;
  private ushort blueMask;
  private ushort alphaMask;

  public ImageHeaderInfo()
  {
  }

  public int GetWidth()
  {
    return this.width;
  }

  public void SetWidth(int value)
  {
    this.width = value;
  }

  public int GetHeight()
  {
    return this.height;
  }

  public void SetHeight(int value)
  {
    this.height = value;
  }

  public ushort GetRedMask()
  {
    return this.redMask;
  }

  public void SetRedMask(ushort value)
  {
    this.redMask = value;
  }

  public ushort GetGreenMask()
  {
    return this.greenMask;
  }

  public void SetGreenMask(ushort value)
  {
    this.greenMask = value;
  }

  public ushort GetBlueMask()
  {
    return this.blueMask;
  }

  public void SetBlueMask(ushort value)
  {
    this.blueMask = value;
  }

  public ushort GetAlphaMask()
  {
    return this.alphaMask;
  }

  public void SetAlphaMask(ushort value)
  {
    this.alphaMask = value;
  }
}
