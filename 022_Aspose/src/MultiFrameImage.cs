/*
 * Image made of the frames returned by Frames(). Width, height, bit depth, cache state and
 * rendering come from the first frame, and the size properties fall back to 0 or false when there
 * are no frames. Resize, rotation, palette, state and saving are applied to each frame in index
 * order. One callback set by Subscribe receives frame-change notifications and also decides
 * whether DisposeFrame disposes anything.
 */
using Aspose.PSD;

internal abstract partial class MultiFrameImage : VectorImage, IImageListener
{
  private ImageCallback callback;

  protected MultiFrameImage()
  {
  }

  public override bool IsCached
  {
    get => this.Frames() != null && this.Frames().Length > 0 && this.Frames()[0].IsCached;
  }

  public override int BitsPerPixel
  {
    get
    {
      return this.Frames() == null || this.Frames().Length <= 0 ? 0 : this.Frames()[0].BitsPerPixel;
    }
  }

  public override int Width
  {
    get => this.Frames() == null || this.Frames().Length <= 0 ? 0 : this.Frames()[0].Width;
  }

  public override int Height
  {
    get => this.Frames() == null || this.Frames().Length <= 0 ? 0 : this.Frames()[0].Height;
  }

  public virtual ImageCallback GetCallback() => this.callback;

  /// <summary>
  /// Replaces any earlier callback, so only the last subscriber is notified.
  /// </summary>
  public virtual void Subscribe(ImageCallback a) => this.callback = a;

  /// <summary>
  /// Unlike the size properties, this requires at least one frame, and the first frame must be a
  /// VectorImage or the cast throws.
  /// </summary>
  internal override Aspose.Rendering.GarmenixPage RenderPage(ImageOptionsBase a, RenderMode b, Rectangle c)
  {
    // Defers to the first frame, which is expected to be a VectorImage.
    return ((VectorImage) this.Frames()[0]).RenderPage(a, b, c);
  }

  public override void CacheData()
  {
    if (this.Frames() == null || this.Frames().Length <= 0)
      return;
    this.Frames()[0].CacheData();
  }

  /// <summary>
  /// Each frame is resized to the same target size; Frames() must be non-null here.
  /// </summary>
  public override void Resize(int a, int b, ResizeType c)
  {
    for (int g = 0; g < this.Frames().Length; ++g)
      this.Frames()[g].Resize(a, b, c);
  }

  public override void Resize(int a, int b, ImageResizeSettings c)
  {
    for (int g = 0; g < this.Frames().Length; ++g)
      this.Frames()[g].Resize(a, b, c);
  }

  public override void RotateFlip(RotateFlipType a)
  {
    for (int index = 0; index < this.Frames().Length; ++index)
      this.Frames()[index].RotateFlip(a);
  }

  public override void SetPalette(IColorPalette a, bool b)
  {
    for (int index = 0; index < this.Frames().Length; ++index)
      this.Frames()[index].SetPalette(a, b);
  }

  /// <summary>
  /// The base state is applied first, then each frame gets the value from avni() rather than the
  /// argument a.
  /// </summary>
  internal override void ApplyState(object a)
  {
    base.ApplyState(a);
    object state = this.avni();
    foreach (Image image in this.Frames())
      image.ApplyState(state);
  }

  internal void NotifyFrameChanged(int a, Image b) => this.GetCallback()?.Invoke(a, b);

  /// <summary>
  /// The frame is disposed only when a callback is subscribed; with no subscriber it stays alive.
  /// </summary>
  internal void DisposeFrame(int a, Image b)
  {
    if (this.GetCallback() == null)
      return;
    b.Dispose();
  }

  /// <summary>
  /// Frames are written one after another into the same stream in index order, and nothing between
  /// them is written here.
  /// </summary>
  protected override void SaveData(System.IO.Stream a)
  {
    for (int index = 0; index < this.Frames().Length; ++index)
      this.Frames()[index].Save(a);
  }
}
