internal sealed partial class ImageFrame : ImageBase {
  /// <summary>
  /// Defaults to 32 bits, the Bitfields pixel format and a resolution of 96 by 96.
  /// </summary>
  public ImageFrame() {
    bitsPerSample = 32;
    this.pixelFormat = BitmapEncoding.Bitfields;
    SetResolution(new Resolution(96.0, 96.0));
  }
  /// <summary>
  /// Bit depth and pixel format are copied from the other frame.
  /// </summary>
  public ImageFrame(ImageFrame other) : base(other) {
    bitsPerSample = other.BitsPerSample();
    this.pixelFormat = BitmapEncoding.Bitfields;
    this.SetPixelFormat(other.GetPixelFormat());
  }
  public int BitsPerSample() { return bitsPerSample; }
  public void BitsPerSample(int value) { bitsPerSample = value; }
  public BitmapEncoding GetPixelFormat() { return this.pixelFormat; }
  public void SetPixelFormat(BitmapEncoding value) { this.pixelFormat = value; }
  internal DataFormat GetDataFormat() { return this.dataFormat; }
  internal void SetDataFormat(DataFormat value) { this.dataFormat = value; }

  internal override ComponentList BuildComponents() {
    // Creates one component for each started byte, and each gets an equal share of the bits: 32
    // gives four 8-bit components, 24 gives three, and 1 gives one 1-bit component. Depths under 4
    // are treated as grayscale, so 4 bits gives a single Bgr component. The profile follows the
    // colour format in the list.
    int count = (this.BitsPerSample() + 7) / 8;
    int[] sizes = new int[count];
    int index;
    for (index = 0; index < count; index++)
    {
        sizes[index] = this.BitsPerSample() / count;
    }
    ColorSpace space = ColorSpace.Bgr;
    if (this.BitsPerSample() < 4)
    {
        space = ColorSpace.Grayscale;
    }
    ComponentList components = new ComponentList();
    components.Add(new ColorFormat(sizes, space, null, false));
    components.Add(this.GetProfile());
    return components;
  }
}
