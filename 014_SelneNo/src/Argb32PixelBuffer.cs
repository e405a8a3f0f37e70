/*
 * Holds a pixel area of fixed Size as 32-bit ARGB values and creates its storage lazily, on the
 * first call to GetIntBuffer or GetStreamBuffer. EnsureBuffers first asks boyw for a
 * RasterBuffer2<int>. Only when that returns null does it fall back to a StreamContainer of width
 * × height × 4 bytes, pre-filled with the fill colour. The context must be set through SetContext
 * before the first buffer request, because it is read only at that moment. Disposal releases
 * whichever buffer was created.
 */
using System;
using SelneNo;

internal abstract partial class Argb32PixelBuffer : DisposableObject, IPartialArgb32PixelLoader, IDisposableRaster
{
  private readonly Size size;
  private readonly int fillColor;
  private StreamContainer streamBuffer;
  private RasterBuffer2<int> intBuffer;
  private bool initialized;
  private MemoryTracker context;

  public abstract void Process(Rectangle area, int[] pixels, Point start, Point end);

  /// <summary>
  /// Defaults the fill colour to the ARGB value of transparent.
  /// </summary>
  protected Argb32PixelBuffer(Size a)
    : this(a, SelneNo.Color.Transparent.ToArgb())
  {
  }

  protected Argb32PixelBuffer(Size a, int b)
  {
    this.size = a;
    this.fillColor = b;
  }

  public virtual int GetBitsPerPixel() => 32;

  public RasterBuffer2<int> GetIntBuffer()
  {
    this.EnsureBuffers();
    return this.intBuffer;
  }

  public StreamContainer GetStreamBuffer()
  {
    this.EnsureBuffers();
    return this.streamBuffer;
  }

  public Size GetSize() => this.size;

  public MemoryTracker Context() => this.context;

  public void SetContext(MemoryTracker a) => this.context = a;

  protected override void ReleaseManagedResources()
  {
    if (this.intBuffer != null)
      this.intBuffer.Dispose();
    if (this.streamBuffer != null)
      this.streamBuffer.Dispose();
    base.ReleaseManagedResources();
  }

  /// <summary>
  /// The long cast keeps a × 4 in 64-bit arithmetic; for example, 1000×1000 pixels gives 4,000,000
  /// bytes. A zero fill skips the write loop and leaves the contents as Cache.djss returned them.
  /// Any other fill writes its four bytes from the start until Position reaches Length, then
  /// rewinds.
  /// </summary>
  private static StreamContainer CreateStreamBuffer(int a, int b)
  {
    StreamContainer streamContainer = Cache.djss((long) a * 4);
    streamContainer.SeekBegin();
    if (b != 0)
    {
      byte[] bytes = BitConverter.GetBytes(b);
      while (streamContainer.Position < streamContainer.Length)
        streamContainer.Write(bytes, 0, 4);
      streamContainer.SeekBegin();
    }
    return streamContainer;
  }

  private void EnsureBuffers()
  {
    // The flag is set before the buffers are built, so later calls return at once whatever the
    // outcome of this first attempt.
    if (this.initialized)
      return;
    this.initialized = true;
    this.intBuffer = this.boyw(this.size, this.fillColor, this.Context());
    if (this.intBuffer != null)
      return;
    int num = this.size.Width * this.size.Height;
    this.streamBuffer = Argb32PixelBuffer.CreateStreamBuffer(num, this.fillColor);
  }
}
