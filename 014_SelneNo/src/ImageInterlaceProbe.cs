/*
 * Copies an image's interlace flag into a small struct. Images that are not an InterlacedImage
 * leave the default value, false.
 */
#nullable disable
using SelneNo;

internal static class ImageInterlaceProbe
{
  public static ImageInterlaceProbe.InterlaceFlag GetInterlaceInfo(Image image)
  {
    ImageInterlaceProbe.InterlaceFlag info = default(ImageInterlaceProbe.InterlaceFlag);
    if (image is InterlacedImage interlacedImage)
      info.SetInterlaced(interlacedImage.IsInterlaced);
    return info;
  }

  internal struct InterlaceFlag
  {
    private bool interlaced;

    public void SetInterlaced(bool flag)
    {
      this.interlaced = flag;
    }

    public readonly bool IsInterlaced()
    {
      return this.interlaced;
    }
  }
}
